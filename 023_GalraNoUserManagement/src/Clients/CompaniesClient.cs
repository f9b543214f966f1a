/*
 * Wraps the Companies REST endpoints over the injected HttpClient. It creates and reads companies,
 * lists names, checks email and SMS restrictions, and reads or writes module selections and
 * settings. Only GetCompanySettings caches: it keeps each company's settings in the injected
 * ICustomMemoryCache for five minutes. GetChildCompanyIds reads one page of the company list for a
 * parent and keeps only the ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Clients;

public class CompaniesClient : ICompaniesClientAgent, ICompaniesClient, ICompaniesApiKeyClient
{
    private readonly ICustomMemoryCache _memoryCache;
    private readonly HttpClient _httpClient;
    private const string CompaniesControllerUrl = "Companies";

    public CompaniesClient(HttpClient httpClient, ICustomMemoryCache memoryCache)
    {
        _httpClient = httpClient;
        _memoryCache = memoryCache;
    }

    public async Task<Guid> CreateCompany(CreateCompanyDto model, CancellationToken cancellationToken = default)
    {
        var entity = await _httpClient.Post<Guid>(CompaniesControllerUrl, model, cancellationToken);
        return entity;
    }

    public async Task<CompanyDto> FindCompany(Guid companyId, CancellationToken cancellationToken = default)
    {
        var company = await _httpClient.Get<CompanyDto>(string.Format("{0}/{1}", CompaniesControllerUrl, companyId), cancellationToken);
        return company;
    }

    public async Task SetCompanyModules(Guid companyId, CompanyModulesModel model, CancellationToken cancellationToken = default)
    {
        await _httpClient.Put($"{CompaniesControllerUrl}/{companyId}/modules", model, cancellationToken);
    }

    public async Task UpdateCompanyModuleSettings(Guid companyId, string moduleKey, IDictionary<string, string> settings, CancellationToken cancellationToken = default)
    {
        await _httpClient.Put($"{CompaniesControllerUrl}/{companyId}/modules/{moduleKey}/settings", settings, cancellationToken);
    }

    public async Task<CompanyNameDto[]> GetNames(Guid[] ids, bool? monitoring, CancellationToken cancellationToken)
    {
        // The ids are added with AddParameter, while monitoring goes through
        // AddParameterIfDefined, both chained onto the names route.
        var url = $"{CompaniesControllerUrl}/names".AddParameter("ids", ids).AddParameterIfDefined("monitoring", monitoring);
        
        var model = await _httpClient.Get<CompanyNameDto[]>(url, cancellationToken);
        return model;
    }

    public async Task<CompanySettingsDto> GetCompanySettings(Guid companyId, CancellationToken cancellationToken)
    {
        var key = GetKey("company-settings", companyId);
        
        // On a miss the result is fetched and stored with an absolute five-minute expiry, so
        // server changes appear here within five minutes. No lock is taken, so two concurrent
        // misses for one company both call the server, and the later Set wins.
        if (!_memoryCache.TryGetValue(key, out CompanySettingsDto? settings))
        {
            var url = $"{CompaniesControllerUrl}/{companyId}/settings";
            settings = await _httpClient.Get<CompanySettingsDto>(url, cancellationToken);
            var cacheEntryOptions = new MemoryCacheEntryOptions().SetAbsoluteExpiration(TimeSpan.FromMinutes(5));
            _memoryCache.Set(key, settings, cacheEntryOptions);
        }
        
        return settings;
    }

    public async Task<EmailRestrictionInfo> GetEmailRestrictionInfo(Guid companyId, int recipientsCount, CancellationToken cancellationToken)
    {
        var url = $"{CompaniesControllerUrl}/{companyId}/restrictions/email";
        
        // This uses the same route shape as the SMS check below, differing only in the final path
        // segment.
        var result = await _httpClient.Get<EmailRestrictionInfo>(url.AddParameterIfDefined("recipientsCount", recipientsCount), cancellationToken);
        return result;
    }
    
    public async Task<SmsRestrictionInfo> GetSmsRestrictionInfo(Guid companyId, int recipientsCount, CancellationToken cancellationToken)
    {
        var url = $"{CompaniesControllerUrl}/{companyId}/restrictions/sms";
        
        var result = await _httpClient.Get<SmsRestrictionInfo>(url.AddParameterIfDefined("recipientsCount", recipientsCount), cancellationToken);
        return result;
    }

    /// <summary>
    /// No company id is in the route, so the setting is addressed by module key and setting key
    /// alone.
    /// </summary>
    public async Task<SettingValueDto> GetCompanyModuleSetting(string moduleKey, string key, CancellationToken cancellationToken)
    {
        var url = $"{CompaniesControllerUrl}/modules/{moduleKey}/settings/{key}";
        
        var result = await _httpClient.Get<SettingValueDto>(url, cancellationToken);
        return result;
    }

    public async Task<Guid[]> GetChildCompanyIds(Guid parentId, CancellationToken cancellationToken)
    {
        // This makes one request with endIndex 999, and only the items returned in that page are
        // mapped to ids. A null response throws on result.Items.
        var url = CompaniesControllerUrl
            .AddParameter("parentId", parentId)
            .AddParameter("endIndex", 999);

        var result = await _httpClient.Get<QueryList<CompanyForListDto>>(url, cancellationToken);

        var mapped = result.Items.Select(x => x.Id).ToArray();
        return mapped;
    }
    
    /// <summary>
    /// For example, the prefix "company-settings" and a company id give "company-settings-{id}",
    /// with the Guid in its default hyphenated form.
    /// </summary>
    private static string GetKey(string prefix, Guid companyId)
    {
        return $"{prefix}-{companyId}";
    }
}
