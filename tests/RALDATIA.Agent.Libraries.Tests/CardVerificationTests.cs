using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using GalraNo.Common.Models;
using GalraNo.UserManagement.Clients;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Integrations.Salto;
using RALDATIA.Plugin.CardManager;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class CardVerificationTests
{
    [Fact]
    public async Task Salto_AssignsTheVisitTypesAccessLevels_ToTheCardsUser()
    {
        using var platform = new Platform();
        var credentialsId = Guid.NewGuid();
        await platform.Post("salto/operators", new { userName = "admin", password = "pw" });
        await platform.Post("salto/accessLevels", new { Id = 7, Name = "Lobby" });
        await platform.Put("salto/users/42", new JsonObject { ["Id"] = 42, ["FirstName"] = "Card", ["AccessPermissionSet"] = new JsonObject() });
        await platform.Put($"credentials-management/credentials/{credentialsId}", new { clientId = "admin", secret = "pw", url = platform.BaseUrl + "salto/" });
        await platform.Put("user-management/Companies/modules/plugin-ereceptionist/settings", new Dictionary<string, string>
        {
            [SaltoManager.CardToUserMappingKey] = JsonSerializer.Serialize(new[] { new { userId = 42, card = "04A1B2" } }),
            [SaltoManager.VisitTypeToGroupsMappingKey] = JsonSerializer.Serialize(new[] { new { visitTypeShortName = "VIP", groupsIds = new[] { 7 } } }),
        });

        var deviceId = platform.DeviceId;
        var deviceInfo = Fake<IDeviceInfoProvider>.Create(v =>
        {
            v["DeviceId"] = deviceId;
            v["TryGetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => name == "salto_credentials_id" ? credentialsId : Guid.Empty);
            v["GetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => name == "salto_credentials_id" ? credentialsId : Guid.Empty);
        });
        var cache = new CustomMemoryCache(new MemoryCache(new MemoryCacheOptions()));
        var userManagement = new GalraNoBaseClient(platform.UrlHelper.GetUserManagementUrl(), platform.Device, null);
        // As 044 Bootstrapper.CreateGalraNoBaseClient hands it to the platform clients.
        userManagement.GalraNoClient.HttpClient.BaseAddress = new Uri(platform.UrlHelper.GetUserManagementUrl() + "/");
        var services = new ServiceCollection();
        services.AddSingleton(deviceInfo);
        services.AddSingleton<ICredentialsManagementClient>(new GalraNoCredentialsManagementClient(platform.UrlHelper, platform.Device, null));
        services.AddSingleton<ISubscriber>(new Subscriber(new Hub()));
        services.AddSingleton(new GalraNo.UserManagement.Models.Clients.CompanySettingsManager(new CompaniesClient(userManagement.GalraNoClient.HttpClient, cache), cache));
        SaltoManager.RegisterTypes(services);
        await using var provider = services.BuildServiceProvider();
        var cardManager = new CardManager(deviceInfo, new Lazy<ISaltoManager>(provider.GetRequiredService<ISaltoManager>));

        var result = await cardManager.CardVerification("04A1B2", new EventDto
        {
            EventStart = new DateTime(2025, 3, 3, 9, 0, 0, DateTimeKind.Utc),
            EventEnd = new DateTime(2025, 3, 3, 11, 0, 0, DateTimeKind.Utc),
            VisitType = new VisitTypeDto { ShortName = "VIP" },
        }, CancellationToken.None);

        Assert.True(result.Result, result.ErrorMessage);
        var user = await platform.Admin.GetFromJsonAsync<JsonObject>("salto/users/42");
        var level = Assert.Single(user!["AccessPermissionSet"]!["AccessLevelList"]!.AsArray())!;
        Assert.Equal(7, level["AccessObject"]!["Id"]!.GetValue<int>());
    }
}
