/*
 * Reads company module settings through a CachedCall wrapper around ICompanyModuleSettingsClient,
 * keyed by company, module and setting keys. Every read goes through GetCompanyModuleDto, and then
 * GetSetting picks the entry for the matching company, module and key. Typed reads convert the
 * string value with StringConverter. Deserialized reads parse it as JSON: the strict variant wraps
 * failures in InvalidOperationException, and the Try variant returns the caller's default.
 * ResetCompanySettingsCache evicts an entry only by rebuilding the same key.
 */
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.ValueParsers;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;
using System.Text.Json;

namespace GalraNo.UserManagement.Client;

public sealed class CompanyModuleSettingsClientAgent : ICompanySettingsClientAgent
{
    private readonly CachedCall<ICompanyModuleSettingsClient> _cachedClient;

    public CompanyModuleSettingsClientAgent(
        CachedCall<ICompanyModuleSettingsClient> cachedClient
    )
    {
        _cachedClient = cachedClient;
    }

    public async Task<T> GetCompanySetting<T>(
        Guid companyId,
        string moduleKey,
        string settingKey,
        T defaultValue,
        CancellationToken cancellationToken)
    {
        // Only one setting key is requested, so the cache key matches the one
        // ResetCompanySettingsCache builds for that setting.
        var model = await GetCompanyModules(companyId, moduleKey, new[] { settingKey }, cancellationToken);

        var setting = GetSetting(model, moduleKey, settingKey, companyId);
        var result = ExtractSettingValue(setting, defaultValue);

        return result;
    }

    public async Task<T> GetCompanyDeserializedSetting<T>(
        Guid companyId,
        string moduleKey,
        string settingKey,
        CancellationToken cancellationToken) where T : class
    {
        try
        {
            return await GetCompanyDeserializedSettingInternal<T>(companyId, moduleKey, settingKey, cancellationToken);
        }
        catch (Exception e)
        {
            // Any failure, from the HTTP call or from JSON parsing, is rethrown with the company
            // id and the inner message. The original exception is kept as InnerException.
            throw new InvalidOperationException($"Can't deserialize settings for company {companyId}. Message: {e.Message}", e);
        }
    }

    public async Task<T> TryGetCompanyDeserializedSetting<T>(
        Guid companyId,
        string moduleKey,
        string settingKey,
        T defaultValue,
        CancellationToken cancellationToken) where T : class
    {
        try
        {
            return await GetCompanyDeserializedSettingInternal<T>(companyId, moduleKey, settingKey, cancellationToken);
        }
        catch
        {
            // The bare catch turns every exception, cancellation included, into defaultValue. A
            // missing or empty setting never gets here, because the inner method returns null
            // instead of defaultValue.
            return defaultValue;
        }
    }

    public Task<CompanyModulesDto> GetCompanyModules(
        Guid? companyId,
        string moduleKey,
        string[] settingsKeys,
        CancellationToken cancellationToken)
    {
        return GetCompanyModuleDto(companyId, moduleKey, settingsKeys, cancellationToken);
    }

    public void ResetCompanySettingsCache(Guid companyId, string moduleKey, string settingKey)
    {
        // The key is built from a one-item array, so only the entry cached for exactly this single
        // setting is evicted. Cached multi-key requests for the same company and module stay.
        _cachedClient.Reset(GetKey(companyId, moduleKey, [settingKey]));
    }

    public static CompanyModuleSettingDto? GetSetting(
        CompanyModulesDto companyModulesDto,
        string moduleKey,
        string settingKey,
        Guid companyId)
    {
        if (companyModulesDto == null)
        {
            return null;
        }

        // A null CompanyModules or CompanyModulesSettings list makes FirstOrDefault throw
        // ArgumentNullException instead of returning null.
        var module = companyModulesDto.CompanyModules!.FirstOrDefault(x => x.CompanyId == companyId);

        if (module == null)
        {
            return null;
        }

        var settingsDto = module.CompanyModulesSettings!.FirstOrDefault(x => x.ModuleKey == moduleKey);

        if (settingsDto == null)
        {
            return null;
        }

        // Setting keys compare case-insensitively through ToLower on both sides, while the company
        // id and module key above must match exactly. A null Key or settingKey throws.
        return settingsDto.CompanyModuleSettings.FirstOrDefault(x => x.Key.ToLower() == settingKey.ToLower());
    }

    public static T ExtractSettingValue<T>(CompanyModuleSettingDto? setting, T defaultValue = default)
    {
        // A missing setting or a null value yields defaultValue without calling StringConverter.
        // Otherwise the converter receives the raw string and the same default.
        var result = setting == null || setting.Value == null
            ? defaultValue
            : StringConverter.ConvertValue<T>(setting.Value, defaultValue);

        return result;
    }

    private async Task<CompanyModulesDto> GetCompanyModuleDto(
        Guid? companyId,
        string moduleKey,
        string[] settingsKeys,
        CancellationToken cancellationToken)
    {
        // The lambda fetches through the wrapped client. The key from GetKey is what lets
        // ResetCompanySettingsCache target this result later.
        var dto = await _cachedClient.Call(
            async x =>
            {
                var result1 = await x.GetCompanyModules(companyId, moduleKey, settingsKeys, cancellationToken);
                return result1;
            },
            GetKey(companyId, moduleKey, settingsKeys),
            10);

        return dto;
    }

    private async Task<T> GetCompanyDeserializedSettingInternal<T>(
        Guid companyId,
        string moduleKey,
        string settingKey,
        CancellationToken cancellationToken) where T : class
    {
        var model = await GetCompanyModuleDto(companyId, moduleKey, [settingKey], cancellationToken);

        var setting = GetSetting(model, moduleKey, settingKey, companyId);
        var jsonString = setting?.Value;

        // A null or empty value returns null despite the non-null signature, so callers can
        // receive null without any exception.
        if (string.IsNullOrEmpty(jsonString))
        {
            return null!;
        }

        // The Web options use camelCase names, case-insensitive matching and numbers read from
        // strings. A JSON literal null also yields null.
        var result = JsonSerializer.Deserialize<T>(jsonString, JsonSerializerOptions.Web);

        return result!;
    }
    
    private static string GetKey(Guid? companyId, string moduleKey, string[] settingsKeys)
    {
        // Null parts are dropped before joining. For example, a company id, module "m" and keys
        // ["a","b"] give "{companyId}-m-a-b", and with no company id the key is just "m-a-b".
        var keys = new[] { companyId.HasValue ? companyId.ToString() : null, moduleKey, settingsKeys == null ? null : string.Join("-", settingsKeys) };
        var key = string.Join("-", keys.Where(x => x != null));
        return key;
    }
}
