using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    /// <summary>
    /// Company creation, module assignment and settings lookups by company id.
    /// </summary>
    public interface ICompaniesClient
    {
        /// <summary>
        /// Create new company
        /// </summary>
        /// <returns>Id of created company</returns>
        Task<Guid> CreateCompany(CreateCompanyDto model, CancellationToken cancellationToken = default);
        /// <summary>
        /// Replace modules list assigned to the company with new one
        /// </summary>
        Task SetCompanyModules(Guid companyId, CompanyModulesModel model, CancellationToken cancellationToken = default);
        /// <summary>
        /// No companyId parameter, so the company is not given by the caller here.
        /// </summary>
        Task<SettingValueDto> GetCompanyModuleSetting(string moduleKey, string key, CancellationToken cancellationToken);
        /// <summary>
        /// Set company module settings
        /// </summary>
        Task UpdateCompanyModuleSettings(Guid companyId, string moduleKey, IDictionary<string, string> settings, CancellationToken cancellationToken = default);
        /// <summary>
        /// Find prefix, unlike GetCompanySettings, suggests the company may not exist; check the
        /// result before using it.
        /// </summary>
        Task<CompanyDto> FindCompany(Guid companyId, CancellationToken cancellationToken = default);
        Task<CompanySettingsDto> GetCompanySettings(Guid companyId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Agent variant adding bulk name lookups, send limits and company hierarchy queries.
    /// </summary>
    public interface ICompaniesClientAgent : ICompaniesClient
    {
        /// <summary>
        /// Nullable monitoring flag lets the caller leave it unset, distinct from true or false.
        /// </summary>
        Task<CompanyNameDto[]> GetNames(Guid[] ids, bool? monitoring, CancellationToken cancellationToken);
        /// <summary>
        /// returns max amount of emails that could be sent currently, based on settings on the server side and plans etc.
        /// </summary>
        Task<EmailRestrictionInfo> GetEmailRestrictionInfo(Guid companyId, int recipientsCount, CancellationToken cancellationToken);
        /// <summary>
        /// Counterpart of GetEmailRestrictionInfo for SMS, taking the intended recipient count for
        /// the same company.
        /// </summary>
        Task<SmsRestrictionInfo> GetSmsRestrictionInfo(Guid companyId, int recipientsCount, CancellationToken cancellationToken);
        /// <summary>
        /// Return child companies Ids (excluding provided company)
        /// </summary>
        Task<Guid[]> GetChildCompanyIds(Guid parentId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Company calls made with an API key. Same calls as <see cref="ICompaniesClient"/>.
    /// </summary>
    public interface ICompaniesApiKeyClient : ICompaniesClient
    {
    }
}
