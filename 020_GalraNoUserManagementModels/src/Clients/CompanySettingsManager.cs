/*
 * Reads per-company module settings through the companies client and keeps each result in a shared
 * memory cache keyed by module and setting key. Both public readers share one cached lookup, then
 * either convert the raw string value to a typed value or deserialize it as JSON.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common.Models.Interfaces;
using GalraNo.Common.ValueParsers;

namespace GalraNo.UserManagement.Models.Clients;

public class CompanySettingsManager
{
    private readonly ICompaniesClient _companiesClient;
    private readonly ICustomMemoryCache _memoryCache;

    public CompanySettingsManager(ICompaniesClient companiesClient, ICustomMemoryCache memoryCache)
    {
        _companiesClient = companiesClient;
        _memoryCache = memoryCache;
    }

    public async Task<T> GetCompanyModuleSetting<T>
    (
        string moduleKey,
        string key,
        CancellationToken cancellationToken,
        T defaultValue = default
    )
    {
        // A missing setting and a setting whose value is null both return the caller's
        // defaultValue; an empty string still goes to the converter.
        var setting = await GetCachedSetting(moduleKey, key, cancellationToken);
        if (setting?.Value is null)
            return defaultValue;

        return StringConverter.ConvertValue(setting.Value, defaultValue);
    }

    public async Task<T> GetCompanyModuleSettingJson<T>
    (
        string moduleKey,
        string key,
        CancellationToken cancellationToken
    ) where T : class
    {
        var setting = await GetCachedSetting(moduleKey, key, cancellationToken);
        if (setting is null)
            return null;

        var jsonString = setting.Value;

        // Null or empty text yields null instead of being handed to the deserializer.
        if (string.IsNullOrEmpty(jsonString))
            return null;

        try
        {
            // The web options match property names case-insensitively and use camelCase naming.
            return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
        }
        catch (Exception exception)
        {
            // Any deserialization failure is rethrown with the module and key added to the
            // message, and the original exception is kept as the inner exception.
            throw new InvalidOperationException
            (
                $"Can't deserialize settings. Module key: {moduleKey}. Key: {key}. Message: {exception.Message}",
                exception
            );
        }
    }

    private async Task<SettingValueDto> GetCachedSetting(
        string moduleKey, string key, CancellationToken cancellationToken)
    {
        // For module "billing" and key "limit" this gives "company-module-setting-billing-limit".
        var cacheKey = $"company-module-setting-{moduleKey}-{key}";
        var setting = await _memoryCache.TryGetOrSet(
            cacheKey,
            async () => await _companiesClient.GetCompanyModuleSetting(moduleKey, key, cancellationToken),
            new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(60)));

        return setting;
    }
}
