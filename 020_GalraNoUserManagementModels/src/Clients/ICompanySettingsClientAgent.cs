using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    /// <summary>
    /// Setting cache is like a second layer of caching data that is developed to remove possibility of errors on 
    /// case of saving incorrect cache with states that features are disabled.
    /// So this cache layer will be subscribed to Settings update events to always have up to date settings to prevent these issues
    /// </summary>
    public interface ICompanySettingsClientAgent
    {
        /// <summary>
        /// The defaultValue is the value to fall back on when the setting cannot be read, so pick
        /// one that keeps a feature in a known state.
        /// </summary>
        Task<T> GetCompanySetting<T>(Guid companyId, string moduleKey, string settingKey, T defaultValue, CancellationToken cancellationToken);
        /// <summary>
        /// Get the deserialized company setting
        /// </summary>
        Task<T> GetCompanyDeserializedSetting<T>(Guid companyId, string moduleKey, string settingKey, CancellationToken cancellationToken) where T : class;

        /// <summary>
        /// Try variant of GetCompanyDeserializedSetting that takes a fallback defaultValue; T must
        /// be a reference type.
        /// </summary>
        Task<T> TryGetCompanyDeserializedSetting<T>(Guid companyId, string moduleKey, string settingKey, T defaultValue, CancellationToken cancellationToken) where T : class;

        /// <summary>
        /// Same shape as ICompanyModuleSettingsClient.GetCompanyModules, with a required
        /// cancellation token.
        /// </summary>
        Task<CompanyModulesDto> GetCompanyModules(Guid? companyId, string moduleKey, string[] settingsKeys, CancellationToken cancellationToken);
        /// <summary>
        /// Is public because there will be some cases when you want to refresh settings from non company service API because operation was cancelled in middle of finishing
        /// for e.g. when you check if there is a limit for double, int, enum settings on the OperationsManagerAPI and if there is you throw error, and you already updated company settings
        /// in that case you want to reset the cache in the OperationsManagerAPI
        /// </summary>
        void ResetCompanySettingsCache(Guid companyId, string moduleKey, string settingKey);
    }
}
