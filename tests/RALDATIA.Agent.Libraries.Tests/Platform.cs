using System.ComponentModel;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using GalraNoServer;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Common;

namespace RALDATIA.Agent.Libraries.Tests;

/// <summary>
/// stubs/GalraNoServer on 127.0.0.1 (port 0), the agent's settings file pointing at it, and a
/// device that holds an access token the platform issued to it.
/// </summary>
public sealed class Platform : IDisposable
{
    private readonly string _settingsFile = Path.Combine(Path.GetTempPath(), $"appsettings-{Guid.NewGuid():N}.json");

    public Platform()
    {
        BaseUrl = GalraNoServerHost.Start(0);
        Settings = new AppSettingsProvider(_settingsFile);
        Settings.SetValue("GalraNoClient.BaseUrl", BaseUrl);
        UrlHelper = new GalraNoUrlHelper(Settings);
        var tokens = Admin.GetFromJsonAsync<JsonObject>($"device-management/devices/{DeviceId}/tokens").GetAwaiter().GetResult()!;
        Device = Fake<ICommunicationDataProvider>.Create(v =>
        {
            v["DeviceId"] = DeviceId;
            v["AccessToken"] = (string)tokens["access_token"];
            v["IsApplicationOnlineMode"] = true;
            v["CanCommunicateToPlatform"] = true;
        });
    }

    public string BaseUrl { get; }
    public Guid DeviceId { get; } = Guid.NewGuid();
    public AppSettingsProvider Settings { get; }
    public GalraNoUrlHelper UrlHelper { get; }
    public ICommunicationDataProvider Device { get; }
    public HttpClient Admin => new() { BaseAddress = new Uri(BaseUrl) };

    public async Task Post(string url, object body) => (await Admin.PostAsJsonAsync(url, body)).EnsureSuccessStatusCode();
    public async Task Put(string url, object body) => (await Admin.PutAsJsonAsync(url, body)).EnsureSuccessStatusCode();

    public void Dispose()
    {
        GalraNoServerHost.Stop(BaseUrl);
        File.Delete(_settingsFile);
    }
}
