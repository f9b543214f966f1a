/*
 * Reads and writes settings for a module key through the Companies modules route, without a
 * company id in the path.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Clients;

public class CompanySettingsClient : ICompanySettingsClient
{
    private readonly HttpClient _httpClient;
    private const string CompaniesControllerUrl = "Companies";
    
    public CompanySettingsClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    public Task<CompanyModuleSettingDto[]> GetCompanyModuleSettings(string moduleKey, ICollection<string> keys, CancellationToken cancellationToken)
    {
        var url = $"{CompaniesControllerUrl}/modules/{moduleKey}/settings/";
        
        // The query parameter name passed is the literal "{keys}", braces included, appended to a
        // route that ends in a slash.
        url = url.AddParameter("{keys}", keys);
        return _httpClient.Get<CompanyModuleSettingDto[]>(url, cancellationToken);
    }

    /// <summary>
    /// The whole dictionary is sent as the PUT body, and the returned task is passed through
    /// without awaiting.
    /// </summary>
    public Task UpdateCompanyModuleSettings(string moduleKey, IDictionary<string, string> settings, CancellationToken cancellationToken = default)
    {
        return _httpClient.Put($"{CompaniesControllerUrl}/modules/{moduleKey}/settings", settings, cancellationToken);
    }
}
