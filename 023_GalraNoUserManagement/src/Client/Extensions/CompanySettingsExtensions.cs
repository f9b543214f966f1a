/*
 * Reads one company module setting synchronously. The private helper blocks on the async module
 * query for a single setting key and picks that setting from the result. The public generic method
 * then converts it to T, passing the caller's default along.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;
using System.Threading.Tasks;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client.Extensions
{
    public static class CompanySettingsExtensions
    {
        private static Models.CompanyModuleSettingDto GetCompanyCompanyModulesSetting(this ICompanySettingsClientAgent manager, string moduleKey, string settingKey, Guid companyId)
        {
            // Only the one requested key is sent, wrapped in a one-element array, and the request
            // cannot be cancelled.
            var t = manager.GetCompanyModules(companyId, moduleKey, new[] { settingKey }, CancellationToken.None);
            // Blocks the calling thread until the request finishes, which keeps both methods
            // synchronous.
            Task.WaitAll(t);
            if (t.Status == TaskStatus.Faulted) throw new InvalidOperationException("Company settings loading failed.");
            var companyModules = t.Result;
            return CompanyModuleSettingsClientAgent.GetSetting(companyModules, moduleKey, settingKey, companyId);
        }
        
        public static T GetCompanySetting<T>(
            this ICompanySettingsClientAgent manager,
            string moduleKey,
            string settingKey,
            Guid companyId,
            T defaultValue = default
        ) {
            var ms = manager.GetCompanyCompanyModulesSetting(moduleKey, settingKey, companyId);
            // The caller's default value is handed on unchanged to the conversion helper.
            return CompanyModuleSettingsClientAgent.ExtractSettingValue<T>(ms, defaultValue);
        }
    }
}
