/*
 * Registers the user management typed HTTP clients in dependency injection, all pointed at one
 * base address read from configuration. Each client interface gets its own IHttpClientFactory
 * registration, and several concrete clients are registered under two or three interfaces that
 * differ only in the attached delegating handler. The interface a consumer asks for therefore
 * decides which authorization handler runs on its requests. The three handlers are registered
 * first because AddHttpMessageHandler resolves them from the container.
 */
using System;
using System.Net.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Helpers;
using GalraNo.UserManagement.Clients;
using GalraNo.UserManagement.Models.Clients;

namespace GalraNo.UserManagement.Client.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Name of the configuration key that holds the API base URL, not the URL itself.
    /// </summary>
    public const string UserManagementUrl = "FWGALRANO_USER_MANAGEMENT_URL";

    private static void ConfigClient(HttpClient client, IConfiguration configuration)
    {
        // The default host is used both when configuration is null and when the key is absent.
        var url = configuration != null
            ? configuration.GetValue(UserManagementUrl, "http://fw-galrano-usermanagement-api")
            : "http://fw-galrano-usermanagement-api";
        // HttpClient resolves relative request paths against BaseAddress, and a base path without
        // a trailing slash would lose its last segment, so the URL goes through AddSlashIfNeed
        // first.
        client.BaseAddress = new Uri(url.AddSlashIfNeed());
    }

    public static IServiceCollection AddUserManagementClients(this IServiceCollection services,
        IConfiguration configuration)
    {
        // TryAdd keeps any registration the host already made, and transient lifetime gives each
        // handler pipeline its own handler instance.
        services.TryAddTransient<CurrentAuthorizationHeaderHandler>();
        services.TryAddTransient<AgentAuthorizationHeaderHandler>();
        services.TryAddTransient<ApiKeyAuthorizationHeaderHandler>();

        // LicenseClient is registered twice: ILicenseClient requests get
        // CurrentAuthorizationHeaderHandler and ILicenseClientAgent requests get
        // AgentAuthorizationHeaderHandler; the same pattern repeats below.
        services
            .AddHttpClient<ILicenseClient, LicenseClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();
        services
            .AddHttpClient<ILicenseClientAgent, LicenseClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        // UserManagementClient has three registrations, one for each handler.
        services
            .AddHttpClient<IUsersApiKeyClient, UserManagementClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();
        services
            .AddHttpClient<IUserManagementClient, UserManagementClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();
        services
            .AddHttpClient<IUserManagementClientAgent, UserManagementClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        services
            .AddHttpClient<ILanguageClientAgent, LanguageClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        // The ICustomMemoryCache that CompanySettingsClientAgent also needs is resolved from the
        // container and is not registered by this method.
        services
            .AddHttpClient<ICompanySettingsClientAgent, CompanySettingsClientAgent>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        services
            .AddHttpClient<IResourceClient, ResourceClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();
        services
            .AddHttpClient<IResourceClientAgent, ResourceClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();

        services
            .AddHttpClient<IModulesClient, ModulesClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();

        services
            .AddHttpClient<ICompaniesClientAgent, CompaniesClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
        services
            .AddHttpClient<ICompaniesApiKeyClient, CompaniesClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();

        services
            .AddHttpClient<ICompanySettingsClient, CompanySettingsClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();

        services
            .AddHttpClient<IUserGroupClient, UserGroupClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<CurrentAuthorizationHeaderHandler>();
        services
            .AddHttpClient<IUserGroupApiKeyClient, UserGroupClient>(client => ConfigClient(client, configuration))
            .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();

		// Scoped lifetime gives one CachedCall per DI scope, which in ASP.NET Core is one per
		// request.
		services.AddScoped<CachedCall<IUserManagementClientAgent>>();
		services.AddScoped<CachedCall<IUserManagementClient>>();
		services.AddScoped<CachedCall<ICompaniesClientAgent>>();

		return services;
    }
}
