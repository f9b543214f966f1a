/*
 * Fetches company module settings from the user management API and caches the responses in memory,
 * keyed by company, module and setting keys. Every read goes through GetCompanyModules, which
 * builds a key with GetKey and hands TryGetOrSet a factory that issues the HTTP GET. The
 * single-setting readers then pick one setting out of the returned model and either convert it or
 * deserialize its JSON. ResetCompanySettingsCache rebuilds the key that a single-setting read
 * uses, so evicting it makes the next read of that setting go to the API again.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client;

public class CompanySettingsClientAgent : ICompanySettingsClientAgent
{
    /// <summary>
    /// Relative path, resolved against the BaseAddress set on the injected HttpClient at
    /// registration.
    /// </summary>
    private static readonly string CompanyModulesControllerUrl = "CompanyModules";
    private readonly HttpClient _httpClient;
    private readonly ICustomMemoryCache _memoryCache;

    public CompanySettingsClientAgent(ICustomMemoryCache memoryCache, HttpClient httpClient)
    {
        _memoryCache = memoryCache;
        _httpClient = httpClient;
    }

    /// <summary>
    /// The entry has a 120-minute sliding expiration, so a setting read at least every two hours
    /// can stay cached and hide server-side changes until it is reset. A null companyId, moduleKey
    /// or settingsKeys is left out of the cache key.
    /// </summary>
    public async Task<CompanyModulesDto> GetCompanyModules(Guid? companyId, string moduleKey,
        string[] settingsKeys, CancellationToken cancellationToken = default)
    {
        var key = GetKey(companyId, moduleKey, settingsKeys);
        return await _memoryCache
            .TryGetOrSet(key,
                async () => await _httpClient.Get<CompanyModulesDto>(
                    CompanyModulesControllerUrl
                        .AddParameterIfDefined("companyId", companyId)
                        .AddParameterIfDefined("moduleKey", moduleKey)
                        .AddParameterIfDefined("settingsKeys", settingsKeys),
                    cancellationToken),
                new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMinutes(120)));
    }

    public async Task<T> GetCompanySetting<T>(Guid companyId, string moduleKey, string settingKey, T defaultValue,
        CancellationToken cancellationToken)
    {
        // Single-key request, so it shares the cache entry that the JSON readers and the reset use.
        var model = await GetCompanyModules(companyId, moduleKey, new[] { settingKey }, cancellationToken);
        var setting = CompanyModuleSettingsClientAgent.GetSetting(model, moduleKey, settingKey, companyId);
        return CompanyModuleSettingsClientAgent.ExtractSettingValue(setting, defaultValue);
    }

    public async Task<T> GetCompanyDeserializedSetting<T>(Guid companyId, string moduleKey, string settingKey,
        CancellationToken cancellationToken) where T : class
    {
        // Any failure, including a failed request, cancellation or malformed JSON, is rethrown as
        // InvalidOperationException naming the company, with the original kept as the inner
        // exception.
        try
        {
            return await GetCompanyDeserializedSettingInternal<T>(companyId, moduleKey, settingKey, cancellationToken);
        }
        catch (Exception e)
        {
            throw new InvalidOperationException($"Can't deserialize settings for company {companyId}. Message: {e.Message}", e);
        }
    }

    public async Task<T> TryGetCompanyDeserializedSetting<T>(Guid companyId, string moduleKey, string settingKey, T defaultValue,
        CancellationToken cancellationToken) where T : class
    {
        // Any exception, cancellation included, yields defaultValue; an empty setting value still
        // returns null, not defaultValue, because the internal method returns null without
        // throwing.
        try
        {
            return await GetCompanyDeserializedSettingInternal<T>(companyId, moduleKey, settingKey, cancellationToken);
        }
        catch
        {
            return defaultValue;
        }
    }

    public void ResetCompanySettingsCache(Guid companyId, string moduleKey, string settingKey)
    {
        // Only the entry cached by a single-key request is evicted; entries from GetCompanyModules
        // calls with several settings keys have different keys and remain.
        _memoryCache.Reset(GetKey(companyId, moduleKey, new[] { settingKey }));
    }

    private async Task<T> GetCompanyDeserializedSettingInternal<T>(Guid companyId, string moduleKey, string settingKey,
        CancellationToken cancellationToken) where T : class
    {
        var model = await GetCompanyModules(companyId, moduleKey, new[] { settingKey }, cancellationToken);
        // A null setting leaves jsonString null, which the check below turns into a null result.
        var jsonString = CompanyModuleSettingsClientAgent.GetSetting(model, moduleKey, settingKey, companyId)?.Value;

        if (string.IsNullOrEmpty(jsonString))
        {
            return null;
        }

        // Web options match property names case-insensitively and use camelCase.
        return JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);
    }

    private static string GetKey(Guid? companyId, string moduleKey, string[] settingsKeys)
    {
        // For company G, module "m" and keys ["a","b"] the key is "G-m-a-b"; with a null companyId
        // it is "m-a-b"; an empty keys array joins to "" (not null), giving "G-m-".
        var parts = new[] { companyId?.ToString(), moduleKey, settingsKeys != null ? string.Join("-", settingsKeys) : null };
        return string.Join("-", parts.Where(x => x != null));
    }
}
