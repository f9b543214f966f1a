using System.Threading;
using System.Threading.Tasks;

using GalraNo.Common.Models;
using GalraNo.UserManagement.Models;

namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Defines methods for accessing user management services.
    /// </summary>
    public interface IUserManagementClient
    {
        /// <summary>
        /// Gets plugins activated.
        /// </summary>
        Task<PluginDto[]> GetActivatedPlugins(CancellationToken cancellationToken);

        /// <summary>
        /// Gets plugins licenses.
        /// </summary>
        Task<QueryList<PluginLicenseDto>> GetPluginsLicense(CancellationToken cancellationToken);
    }
}
