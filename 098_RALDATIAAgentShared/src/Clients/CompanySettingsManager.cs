/*
 * Reads company module settings through a memory cache that sits in front of the companies client.
 * Values are either converted from the stored text or deserialized from JSON. Both public methods
 * go through GetCachedSetting, so they share one cache entry per module and key.
 */
using System.Text.Json;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common;
using GalraNo.Common.Models.Interfaces;
using GalraNo.Common.ValueParsers;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace RALDATIA.Agent.Shared.Clients;

public class CompanySettingsManager
{
    private readonly ICustomMemoryCache _memoryCache;

    private readonly ICompaniesClient _companiesClient;
    public CompanySettingsManager(
        ICompaniesClient companiesClient,
        ICustomMemoryCache memoryCache
    )
    {
        _companiesClient = companiesClient;
        _memoryCache = memoryCache;
    }

    public async Task<T?> GetCompanyModuleSetting<T>(string moduleKey, string key, CancellationToken cancellationToken, T? defaultValue = default)
    {
        var setting = await GetCachedSetting(moduleKey, key, cancellationToken);

        // A missing setting and a setting whose Value is null both return defaultValue; otherwise
        // the text goes to StringConverter together with defaultValue.
        return setting?.Value == null
            ? defaultValue
            : StringConverter.ConvertValue(setting.Value, defaultValue);
    }

    public async Task<T?> GetCompanyModuleSettingJson<T>(string moduleKey, string key, CancellationToken cancellationToken) where T : class
    {
        var setting = await GetCachedSetting(moduleKey, key, cancellationToken);

        if (setting == null)
        {
            return null;
        }

        var jsonString = setting.Value;

        // An empty string counts as absent, so it returns null instead of reaching the
        // deserializer, which throws on empty input.
        if (string.IsNullOrEmpty(jsonString))
        {
            return null;
        }

        try
        {
            return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
        }
        catch (Exception ex)
        {
            // The message names the module and key, and the original exception is kept as
            // InnerException.
            throw new InvalidOperationException($"Can't deserialize settings. Module key: {moduleKey}. Key: {key}. Message: {ex.Message}", ex);
        }
    }

    private async Task<SettingValueDto?> GetCachedSetting(string moduleKey, string key, CancellationToken cancellationToken)
    {
        // Example: module "pay" and key "limit" give "company-module-setting-pay-limit".
        var cacheKey = "company-module-setting-" + moduleKey + "-" + key;
        // The entry has a 60-minute sliding expiration, so it stays cached as long as it is read
        // at least once an hour.
        var setting = await _memoryCache.TryGetOrSet(
            cacheKey,
            async () => await _companiesClient.GetCompanyModuleSetting(moduleKey, key, cancellationToken),
            new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(60)));
        return setting;
    }
}
