/*
 * Registers typed HTTP clients for the events management API with dependency injection, each
 * sending its requests through the API key header handler. Every registration configures its
 * HttpClient through ConfigClient. All of them therefore share one base URL, taken from
 * configuration. Changing that setting or its default moves every client at once.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.Common.Client.Extensions;
using GalraNo.EventsManagement.Abstractions.Clients;

namespace GalraNo.EventsManagement.Client.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Configuration key for the API base URL. When it is absent, ConfigClient falls back to a
    /// fixed default address.
    /// </summary>
    public const string EventManagementUrlConfigurationKey = "FWGALRANO_EVENT_MANAGEMENT_URL";

    private static void ConfigClient(HttpClient client, IConfiguration? configuration)
    {
        // A null configuration and a missing key both end on the same default URL, so every client
        // gets a base address.
        string baseUrl = configuration != null ? configuration.GetValue(EventManagementUrlConfigurationKey, "http://ereceptionist-api.example") : "http://ereceptionist-api.example";
        // Relative request paths such as "Visitors" resolve against this address. The base path's
        // last segment survives only when the address ends in a slash.
        client.BaseAddress = new Uri(baseUrl.AddSlashIfNeed());
    }

    /// <summary>
    /// Add clients for services for external usage. Client usage must be specified by API Key.
    /// </summary>
    public static IServiceCollection AddEventManagementClientsExternal(this IServiceCollection services, IConfiguration configuration)
    {
        // TryAdd keeps any existing registration of the handler. AddHttpMessageHandler below
        // resolves the handler from the container, so it must be registered there.
        services.TryAddTransient<ApiKeyAuthorizationHeaderHandler>();

        // Only the API-key interfaces are mapped here. The other client interfaces these classes
        // implement get no registration from this method.
        services.AddHttpClient<IContactsApiKeyClient, ContactsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services.AddHttpClient<IEventsApiKeyClient, EventsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services.AddHttpClient<IVisitorsApiKeyClient, VisitorsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services.AddHttpClient<IEmailTemplateApiKeyClient, EmailTemplateClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services.AddHttpClient<IVisitorsQueuesApiKeyClient, VisitorsQueuesClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services.AddHttpClient<IEventSettingsApiKeyClient, EventSettingsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();

        return services;
    }
}
