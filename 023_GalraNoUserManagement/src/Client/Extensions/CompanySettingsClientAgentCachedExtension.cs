/*
 * Reads one company setting through the client agent as a raw string and turns it into an object
 * of the caller's type. A null or empty setting becomes a null result. Any parsing failure is
 * rethrown as InvalidOperationException carrying the company id.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.UserManagement.Models.Clients;
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Client.Extensions
{
    public static class CompanySettingsClientAgentCachedExtension
    {
        public static async Task<T> GetCompanySettingJson<T>(this ICompanySettingsClientAgent client, Guid companyId, string moduleKey, string settingKey, CancellationToken cancellationToken)
            where T : class
        {
            var jsonString = await client.GetCompanySetting<string>(companyId, moduleKey, settingKey, "", cancellationToken);

            // Because T is constrained to a class, default here is null, so callers must
            // null-check rather than expect an empty object.
            if (string.IsNullOrEmpty(jsonString))
            {
                return default;
            }

            try
            {
                // JsonSerializerOptions.Web matches property names case-insensitively and uses
                // camelCase, so a stored JSON key like "maxUsers" binds to MaxUsers.
                return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
            }
            catch (Exception ex)
            {
                // Every exception from deserialization is wrapped here, and the original is kept
                // as the inner exception so its details are not lost.
                throw new InvalidOperationException($"Can't deserialize settings for company {companyId}. Message: {ex.Message}", ex);
            }
        }
    }
}
