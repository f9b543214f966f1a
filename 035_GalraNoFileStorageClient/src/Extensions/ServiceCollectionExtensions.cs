/*
 * Registers a typed IFilesClient HTTP client whose base address comes from configuration, with
 * ApiKeyAuthorizationHeaderHandler in its request pipeline.
 */
using System;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

using GalraNo.Common.Client.DelegatingHandlers;
using GalraNo.FileStorage.Client;
using GalraNo.FileStorage.Abstractions.Clients;

namespace GalraNo.FileStorage.Client.Extensions
{
    public static class ServiceCollectionExtensions
    {
        public const string FileStorageUrl = "FWGALRANO_FILE_STORAGE_URL";

        static void ConfigClient(System.Net.Http.HttpClient client, IConfiguration configuration)
        {
            // Falls back to the default URL when no configuration is passed and also when the
            // FWGALRANO_FILE_STORAGE_URL key is absent.
            var key = configuration != null ? configuration.GetValue(FileStorageUrl, "http://file-storage-api.example") : "http://file-storage-api.example";

            // A value that is not an absolute URI makes the Uri constructor throw when a client is
            // created.
            client.BaseAddress = new Uri(key);
        }

        public static IServiceCollection AddFileStorageClientExternal(this IServiceCollection services, IConfiguration configuration)
        {
            // AddHttpMessageHandler resolves the handler from the container, so it must be
            // registered; TryAdd keeps repeated calls from registering it twice.
            services.TryAddTransient<ApiKeyAuthorizationHeaderHandler>();

            // Add transient client
            services
                .AddHttpClient<IFilesClient, FilesClient>(client => ConfigClient(client, configuration))
                .AddHttpMessageHandler<ApiKeyAuthorizationHeaderHandler>();

            return services;
        }
    }
}
