/*
 * Registers typed HTTP clients for the device management API. Each client's base address comes
 * from configuration, or from a default URL, and each gets the agent authorization header handler
 * in its pipeline. The handler is registered first so the HTTP client factory can resolve it when
 * building each pipeline. A scoped CachedCall over IDeviceClient is added last.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.Common.Models.Helpers;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Client;

using System;
using System.Net.Http;
namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Name of the configuration key read for the base URL, not the URL itself.
        /// </summary>
        public const string DeviceManagementUrl = "FWGALRANO_DEVICE_MANAGEMENT_URL";

        private static void ConfigClient(
            HttpClient client, IConfiguration configuration)
        {
            // A null configuration and a missing key both give the same default address.
            var baseUrl = configuration != null
                ? configuration.GetValue<string>(
                    DeviceManagementUrl,
                    "http://device-management-api.example")
                : "http://device-management-api.example";
            // Throws if the configured value is not an absolute URI.
            client.BaseAddress = new Uri(baseUrl);
        }

        public static IServiceCollection AddDeviceManagementClients(
            this IServiceCollection services, IConfiguration configuration)
        {
            // TryAdd leaves any handler registration made earlier in place.
            services.TryAddTransient<AgentAuthorizationHeaderHandler>();
            services
                .AddHttpClient<IDeviceClient, DeviceClient>((client) => ConfigClient(client, configuration))
                .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
            // DeviceClient also backs IDeviceAuthClient, as its own typed-client registration.
            services
                .AddHttpClient<IDeviceAuthClient, DeviceClient>((client) => ConfigClient(client, configuration))
                .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
            services
                .AddHttpClient<IGroupClient, GroupClient>((client) => ConfigClient(client, configuration))
                .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
            services
                .AddHttpClient<IReleasePackageClient, ReleasePackageClient>((client) => ConfigClient(client, configuration))
                .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
            services
                .AddHttpClient<IPrintDocumentsClient, PrintDocumentsClient>((client) => ConfigClient(client, configuration))
                .AddHttpMessageHandler<AgentAuthorizationHeaderHandler>();
            services.AddScoped<CachedCall<IDeviceClient>>();
            return services;
        }
    }
}
