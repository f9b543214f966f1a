using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Integrations.Dahua;
using RALDATIA.Plugin.AccessManager;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class AccessControlTests
{
    [Fact]
    public async Task Dahua_LogsInWithDigest_AndInsertsTheVisitorsPlate()
    {
        using var platform = new Platform();
        var credentialsId = Guid.NewGuid();
        await platform.Post("dahua/users", new { userName = "gate", password = "p4ss" });
        await platform.Put($"credentials-management/credentials/{credentialsId}", new { clientId = "gate", secret = "p4ss", url = platform.BaseUrl + "dahua/" });
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton(Fake<IDeviceInfoProvider>.Create(v =>
            v["GetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => name == "access_provider_credentials_id" ? credentialsId : Guid.Empty)));
        services.AddSingleton<ICredentialsManagementClient>(new GalraNoCredentialsManagementClient(platform.UrlHelper, platform.Device, null));
        services.AddSingleton<ISubscriber>(new Subscriber(new Hub()));
        services.AddSingleton<IAppSettingsProvider>(platform.Settings);
        DahuaProvider.RegisterTypes(services);
        await using var provider = services.BuildServiceProvider();

        await new AccessControlManager(provider).AccessControl(AccessProvider.Dahua, new EventDto(),
            new VisitorDto { CompanyName = "Acme" }, new EventVisitorDto { LicensePlate = "b-ab 123" }, CancellationToken.None);

        var records = await platform.Admin.GetFromJsonAsync<JsonArray>("dahua/trafficList");
        var record = Assert.Single(records!).AsObject();
        Assert.Equal("BAB123", record["PlateNumber"]!.GetValue<string>());
        Assert.Equal("Acme", record["MasterOfCar"]!.GetValue<string>());
    }
}
