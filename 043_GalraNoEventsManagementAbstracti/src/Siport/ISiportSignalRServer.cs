/*
 * Declares one server call, Subscribe, which takes a scheme string and a token string.
 */
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Siport
{
    public interface ISiportSignalRServer
    {
        Task Subscribe(string scheme, string token);
    }
}
