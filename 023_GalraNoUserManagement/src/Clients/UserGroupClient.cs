/*
 * Queries user groups and workspaces over the injected HttpClient, optionally filtering the groups
 * by text. When a company id is given, the group request carries it under the Company-ID option
 * key. Otherwise the same URL is requested without options.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Models;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Clients;

public sealed class UserGroupClient : IUserGroupClientAgent, IUserGroupClient, IUserGroupApiKeyClient
{
    private readonly HttpClient _httpClient;
    private const string ControllerUrl = "UserGroups";
    private const string CompanyIdOptionKey = "Company-ID";
    
    public UserGroupClient(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }   
 
    public async Task<List<UserGroupWorkspaceModel>> GetWorkspacesAsync(CancellationToken cancellationToken = default)
    {
        // The route is written as a literal equal to the controller URL plus "/workspaces", rather
        // than being built from ControllerUrl.
        var url = "UserGroups/workspaces";
        
        var result = await _httpClient.Get<List<UserGroupWorkspaceModel>>(url, cancellationToken);
        return result;
    }
    
    public async Task<QueryList<UserGroupInListModel>> GetUserGroupsAsync(Guid? companyId, string? filter, CancellationToken cancellationToken = default) 
    {
        // The filter is added before the company branch, so both branches request the identical
        // URL and differ only in the options passed.
        var url = ControllerUrl.AddParameterIfDefined("filter", filter);
        
        if (!companyId.HasValue)
        {
            return await _httpClient.Get<QueryList<UserGroupInListModel>>(url, cancellationToken);
        }

        var options = new Dictionary<string, string>
        {
            {CompanyIdOptionKey, companyId.Value.ToString()}
        };
              
        
        return await _httpClient.Get<QueryList<UserGroupInListModel>>(url, options,  cancellationToken);
    }
}
