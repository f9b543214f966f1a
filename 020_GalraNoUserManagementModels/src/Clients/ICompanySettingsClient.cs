/*
 * Declares module setting reads and writes that take no company id, unlike
 * ICompaniesClient.UpdateCompanyModuleSettings.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ICompanySettingsClient
    {
        /// <summary>
        /// The read takes its keys as any ICollection, while the write takes a key-to-value
        /// dictionary.
        /// </summary>
        Task<CompanyModuleSettingDto[]> GetCompanyModuleSettings(string moduleKey, ICollection<string> keys, CancellationToken cancellationToken);
        /// <summary>
        /// Set company module settings
        /// </summary>
        Task UpdateCompanyModuleSettings(string moduleKey, IDictionary<string, string> settings, CancellationToken cancellationToken = default);
    }
}
