/*
 * Registers typed HTTP clients for the events-management service with the dependency-injection
 * container. Each client interface maps to an implementation class, gets its base address from
 * ConfigClient, and gets one authorization handler in its pipeline: the current caller's, the
 * agent's or the API key's. ConfigClient runs inside each client's configure action, so the URL is
 * read from configuration when the factory builds a client, not at registration.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Client.Services;
using GalraNo.EventsManagement.Abstractions.Clients;

namespace GalraNo.EventsManagement.Client;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Configuration key for the service's base URL; if it is absent, ConfigClient uses the
    /// built-in default address.
    /// </summary>
    public const string EventManagementUrlConfigurationKey = "FWGALRANO_EVENT_MANAGEMENT_URL";

    private static void ConfigClient(HttpClient client, IConfiguration? configuration)
    {
        // A null configuration and a missing key both lead to the same default URL.
        var configUrl = configuration != null
            ? configuration.GetValue<string>(EventManagementUrlConfigurationKey,
                "http://event-management-api.example")!
            : "http://event-management-api.example";

        // A base address without a trailing slash would lose its last path segment when relative
        // request paths are resolved against it.
        client.BaseAddress = new Uri(configUrl.AddSlashIfNeed());
    }

    public static IServiceCollection AddEventManagementClients(this IServiceCollection services,
        IConfiguration configuration)
    {
        // AddHttpMessageHandler resolves handlers from the container, so these must be registered.
        // TryAdd keeps any registration made earlier.
        services.TryAddTransient<ApiKeyAuthorizationHeaderHandler>();
        services.TryAddTransient<AgentAuthorizationHeaderHandler>();

        // One implementation class can serve several interfaces. Each interface gets its own named
        // pipeline, so VisitorsClient sends the current caller's header here, the agent's header
        // below and the API key further down.
        services.AddHttpClient<IVisitorsClient, VisitorsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();

        services.AddHttpClient<IVisitorsClientAgent, VisitorsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        services.AddHttpClient<IVisitorCompaniesClientAgent, VisitorCompaniesClient>(client =>
                ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        services.AddHttpClient<IEventsClient, EventsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();

        services.AddHttpClient<IContactsClientAgent, ContactsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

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

        // Returns the collection so calls can be chained.
        return services;
    }
}
