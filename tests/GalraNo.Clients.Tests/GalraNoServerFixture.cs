using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.Common.Client.Services;
using GalraNoServer;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GalraNo.Clients.Tests;

/// <summary>
/// One in-process GalraNoServer on 127.0.0.1 (port 0) per test class, and the clients' own
/// service registrations pointed at its areas.
/// </summary>
public sealed class GalraNoServerFixture : IDisposable
{
    public GalraNoServerFixture()
    {
        BaseUrl = GalraNoServerHost.Start(0);
    }

    public string BaseUrl { get; }

    public IConfiguration Configuration => new ConfigurationBuilder()
        .AddInMemoryCollection(new Dictionary<string, string>
        {
            [GalraNo.FileStorage.Client.Extensions.ServiceCollectionExtensions.FileStorageUrl] = BaseUrl + "file-storage/",
            [Microsoft.Extensions.DependencyInjection.ServiceCollectionExtensions.DeviceManagementUrl] = BaseUrl + "device-management/",
            [GalraNo.UserManagement.Client.Extensions.ServiceCollectionExtensions.UserManagementUrl] = BaseUrl + "user-management/",
            [GalraNo.EventsManagement.Client.Extensions.ServiceCollectionExtensions.EventManagementUrlConfigurationKey] = BaseUrl + "ereceptionist/",
        })
        .Build();

    /// <summary>Service provider with the agent's token and API key providers and the given registrations.</summary>
    public ServiceProvider Services(Action<IServiceCollection, IConfiguration> register)
    {
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IAgentTokenProvider>(new TokenProvider());
        services.AddSingleton<IApiKeyProvider>(new TokenProvider());
        register(services, Configuration);
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// HttpClient as the agent hands it to the clients it builds itself (PrintDocumentsClient,
    /// CallLogsClient): base address of the area, agent authorization handler in the chain.
    /// </summary>
    public HttpClient AgentHttpClient(string area)
    {
        var handler = new AgentAuthorizationHeaderHandler(new TokenProvider()) { InnerHandler = new HttpClientHandler() };
        return new HttpClient(handler) { BaseAddress = new Uri(BaseUrl + area + "/") };
    }

    public void Dispose()
    {
        GalraNoServerHost.Stop(BaseUrl);
    }

    private sealed class TokenProvider : IAgentTokenProvider, IApiKeyProvider
    {
        public Task<string> GetToken(CancellationToken cancellationToken) => Task.FromResult("device-token");

        public string GetApiKey() => "api-key";
    }
}
