using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Integrations.Cisco;
using RALDATIA.Integrations.ExtremeCloudIq;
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
        CiscoIseManager.RegisterTypes(services);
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
}
