using System.Net.Http.Json;
using System.Text.Json;
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Client;
using GalraNo.UserManagement.Client.Extensions;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models.CallLogs;
using GalraNo.UserManagement.Models.Extensions;
using GalraNo.UserManagement.Models.Clients;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GalraNo.Clients.Tests;

/// <summary>023 user management clients against the user-management area of GalraNoServer.</summary>
public sealed class UserManagementClientTests : IClassFixture<GalraNoServerFixture>
{
    private readonly GalraNoServerFixture _server;

    public UserManagementClientTests(GalraNoServerFixture server)
    {
        _server = server;
    }

    [Fact]
    public async Task CompanyModuleSettingAndCallLogs()
    {
        var ct = CancellationToken.None;
        using var provider = _server.Services((s, c) =>
        {
            s.AddSingleton<ICustomMemoryCache, GalraNo.Common.Models.CustomMemoryCache>();
            s.AddMemoryCache();
            s.AddUserManagementClients(c);
        });

        // The company's module setting, as 098 CompanySettingsManager reads it (GET Companies/modules/{module}/settings/{key}).
        await provider.GetRequiredService<ICompanySettingsClient>()
            .UpdateCompanyModuleSettings("phones", new Dictionary<string, string> { ["RingTimeout"] = "30" }, ct);
        var companies = provider.GetRequiredService<ICompaniesClientAgent>();
        Assert.Equal("30", (await companies.GetCompanyModuleSetting("phones", "RingTimeout", ct)).Value);

        // 100 CallLogsManager's calls: create (with the Company-ID header), status update, rating.
        var callLogs = new CallLogsClient(_server.AgentHttpClient("user-management"));
        var companyId = Guid.NewGuid();
        var id = await callLogs.CreateCallLogItem(companyId, new CallCreateDto { Status = CallStatus.Initiating, CallerDisplayName = "Kiosk 1" }, ct);
        await callLogs.UpdateCallLogItem(id, new CallUpdateStatusDto { Status = CallStatus.Completed, DisplayName = "Reception" }, ct);
        await callLogs.UpdateCallLogItemRating(id, 4, ct);

        using var http = new HttpClient();
        var log = await http.GetFromJsonAsync<JsonElement>($"{_server.BaseUrl}user-management/call-logs/{id}", ct);
        Assert.Equal(companyId.ToString(), log.GetProperty("companyId").GetString());
        Assert.Equal((int)CallStatus.Completed, log.GetProperty("status").GetInt32());
        Assert.Equal("Reception", log.GetProperty("displayName").GetString());
        Assert.Equal(4, log.GetProperty("rating").GetInt32());

        await Assert.ThrowsAsync<HttpRequestException>(() => callLogs.UpdateCallLogItemRating(Guid.NewGuid(), 1, ct));
    }

    [Fact]
    public async Task SigninUserNamesAndLicences_AsTheClientsReadThem()
    {
        var ct = CancellationToken.None;
        using var provider = _server.Services((s, c) => s.AddUserManagementClients(c));
        using var admin = new HttpClient { BaseAddress = new Uri(_server.BaseUrl + "user-management/") };
        async Task<Guid> Add(string collection, object body) =>
            await (await admin.PostAsJsonAsync(collection, body, ct)).Content.ReadFromJsonAsync<Guid>(ct);
        var users = provider.GetRequiredService<IUserManagementClientAgent>();

        Assert.False(string.IsNullOrEmpty((await users.Signin("reception@example.org", "secret", ct)).AccessToken));

        var userId = await Add("Users", new { firstName = "Grace", lastName = "Hopper", email = "grace@example.org" });
        var name = Assert.Single(await users.GetNames([userId], false, ct));
        Assert.Equal(("Grace Hopper", "grace@example.org"), (name.GetFullName(), name.Email));

        // 023 FindLicenses asks for its ids as repeated l= parameters.
        var licences = new[] { "Player", "Kiosk", "Parking" }.Select(n => Add("Licenses", new { name = n, companyId = Guid.NewGuid() }).Result).ToArray();
        var found = await provider.GetRequiredService<ILicenseClientAgent>().FindLicenses(licences[..2], ct);
        Assert.Equal(licences[..2].Order(), found.Select(l => l.Id).Order());
    }
}
