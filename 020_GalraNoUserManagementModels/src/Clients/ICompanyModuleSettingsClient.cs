/*
 * Declares one read of a company's module settings by module key and setting keys, where companyId
 * may be null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface ICompanyModuleSettingsClient
    {
        /// <summary>
        /// Get company module settings
        /// </summary>
        Task<CompanyModulesDto> GetCompanyModules(Guid? companyId, string moduleKey, string[] settingsKeys, CancellationToken cancellationToken = default);
    }
}
