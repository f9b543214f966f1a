using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Integrations.Cisco;
using RALDATIA.Integrations.ExtremeCloudIq;
using RALDATIA.Integrations.Lancom;
using RALDATIA.Integrations.Lancom.Interfaces;
using RALDATIA.Plugin.VoucherManager;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

/// <summary>
/// WLAN vouchers through 056 VoucherManager, each provider wired by its own RegisterTypes, with
/// credentials from the platform stand-in and the provider's stand-in under its own prefix.
/// </summary>
public class VoucherTests
{
    private static (VoucherManager manager, ServiceProvider services, Guid credentialsId) Wire(Platform platform, Dictionary<string, string> variables)
    {
        var credentialsId = Guid.NewGuid();
        variables["voucher_provider_credentials_id"] = credentialsId.ToString();
        var deviceInfo = Fake<IDeviceInfoProvider>.Create(v =>
        {
            v["GetDeviceVariableValue"] = (Func<string, string, string>)((name, _) => variables.GetValueOrDefault(name));
            v["GetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => Guid.Parse(variables[name]));
        });
        var services = new ServiceCollection();
        services.AddSingleton(deviceInfo);
        services.AddSingleton<ICredentialsManagementClient>(new GalraNoCredentialsManagementClient(platform.UrlHelper, platform.Device, null));
        services.AddSingleton<ISubscriber>(new Subscriber(new Hub()));
        services.AddSingleton<IAppSettingsProvider>(platform.Settings);
        ExtremeCloudIqManager.RegisterTypes(services);
        CiscoIseManager.RegisterTypes(services);
        LancomManager.RegisterTypes(services);
        var provider = services.BuildServiceProvider();
        var manager = new VoucherManager(
            new Lazy<ICiscoIseManager>(provider.GetRequiredService<ICiscoIseManager>),
            new Lazy<IExtremeCloudIqManager>(provider.GetRequiredService<IExtremeCloudIqManager>),
            new Lazy<ILancomManager>(provider.GetRequiredService<ILancomManager>));
        return (manager, provider, credentialsId);
    }

    [Fact]
    public async Task CiscoIse_ReplacesGuestUser_AndReturnsItsLogin()
    {
        using var platform = new Platform();
        var variables = new Dictionary<string, string>
        {
            ["voucher_provider_payload"] = "{\"GuestUser\":{\"guestType\":\"Daily\",\"guestInfo\":{\"userName\":\"{{userName}}\",\"enabled\":true},"
                                           + "\"guestAccessInfo\":{\"fromDate\":\"{{fromDate}}\",\"toDate\":\"{{toDate}}\",\"validDays\":{{validDays}}}}}",
        };
        var (manager, services, credentialsId) = Wire(platform, variables);
        await using var _ = services;
        await platform.Post("cisco-ise/sponsors", new { userName = "sponsor", password = "s3cret" });
        await platform.Put($"credentials-management/credentials/{credentialsId}", new { clientId = "sponsor", secret = "s3cret", url = platform.BaseUrl + "cisco-ise/" });
        var visitor = new VisitorDto { FirstName = "Jürgen", LastName = "Groß" };

        var first = await manager.GetVoucher(VoucherProvider.CiscoIse, visitor, CancellationToken.None);
        var second = await manager.GetVoucher(VoucherProvider.CiscoIse, visitor, CancellationToken.None);

        Assert.Equal("JuergenGross", first.Login);
        Assert.Equal("JuergenGross", second.Login);
        Assert.NotEqual(first.Password, second.Password);
    }

    [Fact]
    public async Task ExtremeCloudIq_LogsIn_ThenCreatesEndUserFromTemplate_WithBearer()
    {
        using var platform = new Platform();
        var variables = new Dictionary<string, string>
        {
            ["voucher_provider_payload"] = "{\"user_group_id\":7,\"name\":\"{{FullName}}\",\"user_name\":\"{{VisitorEmail}}\",\"organization\":\"{{Company}}\"}",
        };
        var (manager, services, credentialsId) = Wire(platform, variables);
        await using var _ = services;
        await platform.Post("extremecloud/accounts", new { username = "admin@site", password = "s3cret" });
        await platform.Put($"credentials-management/credentials/{credentialsId}", new { clientId = "admin@site", secret = "s3cret", url = platform.BaseUrl + "extremecloud/" });
        var visitor = new VisitorDto { FirstName = "Ann", LastName = "Lee", Email = "ann@example.org" };

        var voucher = await manager.GetVoucher(VoucherProvider.ExtremeCloud, visitor, CancellationToken.None);

        Assert.Equal("ann@example.org", voucher.Login);
        Assert.NotEmpty(voucher.Password);
    }

    [Fact]
    public async Task Lancom_SendsApiKey_AndReadsNetworkAndVoucherFromCsvReply()
    {
        using var platform = new Platform();
        var variables = new Dictionary<string, string>
        {
            ["voucher_provider_payload"] = "{\"networkName\":\"Guests\",\"validUntil\":\"{{ValidUntil}}\",\"devices\":2}",
        };
        var (manager, services, credentialsId) = Wire(platform, variables);
        await using var _ = services;
        await platform.Post("lancom/api-keys", new { key = "lmc-key" });
        await platform.Put($"credentials-management/credentials/{credentialsId}", new { secret = "lmc-key", url = platform.BaseUrl + "lancom/vouchers" });

        var first = await manager.GetVoucher(VoucherProvider.Lancom, new VisitorDto(), CancellationToken.None);
        var second = await manager.GetVoucher(VoucherProvider.Lancom, new VisitorDto(), CancellationToken.None);

        Assert.Equal("Guests", first.Login);
        Assert.Equal(8, first.Password.Length);
        Assert.NotEqual(first.Password, second.Password);
    }
}
