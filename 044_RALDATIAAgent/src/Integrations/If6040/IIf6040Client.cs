/*
 * Declares an asynchronous client that sends a request string with a URL, token and cookie and
 * returns a string.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Integrations.If6040
{
    public interface IIf6040Client
    {
        Task<string> SendRequest(string url, string token, string cookie, string request, CancellationToken cancellationToken);
    }
}
