/*
 * Fetches a company's module settings with one GET to the CompanyModules endpoint, building the
 * query from the given filters.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client;

public sealed class CompanyModuleSettingsClient : ICompanyModuleSettingsClient
{
    private static readonly string CompanyModulesControllerUrl = "CompanyModules";

    private readonly HttpClient _httpClient;

    public CompanyModuleSettingsClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<CompanyModulesDto> GetCompanyModules(
        Guid? companyId,
        string moduleKey,
        string[] settingsKeys,
        CancellationToken cancellationToken = default)
    {
        // Each filter goes through AddParameterIfDefined in this fixed order, chaining onto the
        // URL returned by the previous call.
        var url = CompanyModulesControllerUrl
            .AddParameterIfDefined("companyId", companyId)
            .AddParameterIfDefined("moduleKey", moduleKey)
            .AddParameterIfDefined("settingsKeys", settingsKeys);

        var result = await _httpClient.Get<CompanyModulesDto>(url, cancellationToken);

        return result;
    }
}
