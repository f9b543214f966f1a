using System.Net.Http.Json;
using AutoMapper;
using GalraNoServer;
using Microsoft.Extensions.Logging.Abstractions;
using PubSub;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Services;
using RALDATIA.Services.Implementations;
using Xunit;

namespace RALDATIA.Agent.Tests;

/// <summary>
/// The device's configuration from the platform (stand-in) reaches DeviceInfoProvider as the
/// agent joins them (CommunicationDataManager, GalraNoDeviceManagementClient, HealthService), and the
/// licence state is worked out from it. Without the vendor's Key.xml no signature verifies.
/// </summary>
public class DeviceInfoTests : IDisposable
{
    private readonly string _baseUrl = GalraNoServerHost.Start(0);
    private readonly string _settingsPath = Path.Combine(Path.GetTempPath(), "agent-tests-" + Guid.NewGuid().ToString("N") + ".json");

    public void Dispose()
    {
        GalraNoServerHost.Stop(_baseUrl);
        File.Delete(_settingsPath);
    }

    /// <summary>The device's DeviceInfoProvider as the agent's online start makes it, with the tokens it requests.</summary>
    private async Task<DeviceInfoProvider> Device(Guid deviceId)
    {
        File.WriteAllText(_settingsPath, $$"""
            { "Application.OnlineMode": true, "Application.DeviceId": "{{deviceId}}", "GalraNoClient.BaseUrl": "{{_baseUrl}}" }
            """);
        File.Delete(DeviceInfoProvider.GetDataFilePath());

        var settings = new AppSettingsProvider(_settingsPath);
        var publisher = new Publisher(new Hub());
        CommunicationDataManager communication = null;
        GalraNoDeviceManagementClient client = null;
        var provider = new DeviceInfoProvider(null, new Lazy<IDeviceManagementClient>(() => client), new HealthService(publisher),
            settings, new CryptoService(), null, null, null, null, null, null,
            new Lazy<ICommunicationDataManager>(() => communication), null, publisher,
            new MapperConfiguration(_ => { }).CreateMapper());
        communication = new CommunicationDataManager(new Lazy<IDeviceManagementClient>(() => client), provider,
            NullLogger<CommunicationDataManager>.Instance) { IsApplicationOnlineMode = true };
        client = new GalraNoDeviceManagementClient(new GalraNoUrlHelper(settings), new FailedRequestsService(communication, settings), communication);

        provider.Initialize();
        // Bootstrapper.GetOnlineConfiguration: tokens for the stored device id first.
        await communication.RequestTokensIfNecessary(deviceId);
        return provider;
    }

    [Fact]
    public async Task DeviceConfiguration_IsStored_AndUnverifiedLicenceReadsAsNotConfigured()
    {
        var deviceId = Guid.NewGuid();
        var expiration = DateTime.Now.AddDays(100).Date;
        using (var http = new HttpClient { BaseAddress = new Uri(_baseUrl) })
        {
            var seeded = await http.PostAsJsonAsync("device-management/configuration", new
            {
                id = deviceId,
                name = "Lobby kiosk",
                groupName = "Entrance",
                licenseName = "Full player",
                licenseExpirationDate = expiration,
                sign = Convert.ToBase64String(new byte[256]),
                settings = new { screenShotsInterval = 120, storeHistory = true, storeLogs = true },
                deviceWorkingTimes = new[] { new { day = 1, from = "08:00:00", to = "18:00:00" } },
            });
            seeded.EnsureSuccessStatusCode();
        }

        var provider = await Device(deviceId);
        try
        {
            Assert.False(provider.CanCommunicateToPlatform);

            Assert.True(await provider.UpdateDeviceInfo());

            Assert.Equal(deviceId, provider.DeviceId);
            Assert.True(provider.CanCommunicateToPlatform);
            Assert.Equal("Lobby kiosk", provider.Name);
            Assert.Equal("Entrance", provider.DeviceGroupName);
            Assert.Equal(120, provider.ScreenShotsInterval);
            Assert.Single(provider.WorkingTimes);
            Assert.Equal("Full player", provider.DeviceLicenseName);
            Assert.Equal(expiration, provider.DeviceLicenseExpiration);
            // The signature cannot be verified without the vendor's public key: no licence.
            Assert.Equal(DeviceLicenseStatus.NotConfigured, provider.DeviceLicenseStatus);
            Assert.Contains("Full player", File.ReadAllText(DeviceInfoProvider.GetDataFilePath()));
        }
        finally
        {
            provider.Shutdown();
        }
    }

    [Fact]
    public async Task NewDevice_ReadsItsOwnConfiguration_NotAnotherDevices()
    {
        using (var http = new HttpClient { BaseAddress = new Uri(_baseUrl) })
        {
            (await http.PostAsJsonAsync("device-management/configuration", new { id = Guid.NewGuid(), name = "Other kiosk" })).EnsureSuccessStatusCode();
        }

        var deviceId = Guid.NewGuid();
        var provider = await Device(deviceId);
        try
        {
            // First start after activation: nothing configured for this device yet, but it learns its id.
            Assert.True(await provider.UpdateDeviceInfo());

            Assert.True(provider.CanCommunicateToPlatform);
            Assert.Equal(deviceId, provider.DeviceId);
            Assert.Null(provider.Name);
        }
        finally
        {
            provider.Shutdown();
        }
    }

    [Fact]
    public async Task WayFindingVariable_WithNoValueForOneLanguage_StillGivesItsWayFinding()
    {
        var deviceId = Guid.NewGuid();
        var wayFindingId = Guid.NewGuid();
        using (var http = new HttpClient { BaseAddress = new Uri(_baseUrl) })
        {
            (await http.PostAsJsonAsync("device-management/deviceVariables", new
            {
                deviceId,
                name = "map",
                type = 6,
                values = new Dictionary<string, object> { ["en"] = wayFindingId, ["de"] = null },
            })).EnsureSuccessStatusCode();
        }

        var provider = await Device(deviceId);
        try
        {
            Assert.True(await provider.UpdateDeviceInfo());

            Assert.Equal([wayFindingId], provider.GetVariablesWayFindingsIds());
        }
        finally
        {
            provider.Shutdown();
        }
    }
}
