/*
 * Declares one modules read, where keys and the start and end indexes are optional.
 */
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface IModulesClient
    {
        Task<ModulesDto> GetModules(string[] keys = null, int? startIndex = null, int? endIndex = null, CancellationToken cancellationToken = default);
    }
}
