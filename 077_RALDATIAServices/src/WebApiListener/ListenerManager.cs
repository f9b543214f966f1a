/*
 * Hosts the external HTTP API in its own ASP.NET Core application, started in the background on
 * the first listen request. It waits until the plugins are loaded, because it collects controllers
 * from the plugin assemblies and lets each plugin register services. It sets up Kestrel with
 * optional HTTPS, logging, Swagger, middlewares and JWT bearer authentication against an RSA
 * public key read from Key.xml. The listener has its own DI container, so services from the main
 * provider are re-registered there as singletons and both sides share the same instances.
 */
using System.Net;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Services.Middlewares;
using RALDATIA.Services.WebApiListener.Controllers;
using RALDATIA.Services.WebApiListener.UserContext;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using NLog;
using NLog.Web;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PubSub;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;

namespace RALDATIA.Services.WebApiListener;

public class ListenerManager(System.IServiceProvider serviceProvider, IPluginsRunner pluginsRunner,
    IAppSettingsProvider appSettingsProvider): IListenerManager
{
    private readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();
    private bool _listening;

    /// <summary>
    /// Later calls are ignored once the flag is set. This holds even if startup failed, because the
    /// flag is never reset, so a failed listener is not retried.
    /// </summary>
    public void RequestToListen()
    {
        if(_listening)
            return;
        _listening = true;
        // The host runs on the thread pool so the caller returns at once; RunAsync keeps that task
        // alive until the host stops.
        Task.Run(StartListen);
    }

    private async Task StartListen()
    {
        try
        {
            // Polls once a second, because ConfigureServices reads PluginInfos and must see every
            // plugin's controllers assembly and registrations.
            while (!pluginsRunner.PluginsLoaded)
            {
                Thread.Sleep(1000);
            }

            var builder = WebApplication.CreateBuilder();
            ConfigureServices(builder.Services);

            builder.WebHost.UseKestrel(options =>
            {
                // Listens on all interfaces, on port 8002 unless ExternalApi.Port overrides it;
                // HTTP is plain unless ExternalApi.UseHttps is true.
                options.Listen(IPAddress.Any, appSettingsProvider.GetValueOrDefault("ExternalApi.Port", 8002),
                    listenOptions =>
                    {
                        var isHttps = appSettingsProvider.GetValueOrDefault("ExternalApi.UseHttps", false);
                        if (isHttps)
                        {
                            var certLocation = appSettingsProvider.GetValueOrDefault("ExternalApi.Certificate.Location",
                                StoreLocation.CurrentUser);
                            // The certificate is looked up by subject in the personal store
                            // (default location CurrentUser); the false argument disallows invalid
                            // certificates.
                            listenOptions.UseHttps(StoreName.My, appSettingsProvider.GetValueOrDefault("ExternalApi.Certificate.Subject", "fw_player_cert"),
                                false, certLocation);
                        }
                    });
            });
            builder.WebHost.UseNLog();

            var app = builder.Build();

            // Registered first so it wraps the whole pipeline, including requests that end in the
            // exception handler below.
            app.UseMiddleware<LoggingMiddleware>();

            // Unhandled exceptions from later middleware and controllers are logged here; the
            // handler writes no body.
            app.UseExceptionHandler(errorApp =>
            {
                errorApp.Run(context =>
                {
                    var exceptionHandlerPathFeature = context.Features.Get<IExceptionHandlerPathFeature>();
                    LogManager.GetCurrentClassLogger().Error(exceptionHandlerPathFeature?.Error, exceptionHandlerPathFeature?.Error?.Message??"");
                    return Task.CompletedTask;
                });
            });

            app.UseSwagger();
            app.UseSwaggerUI();

            // These two run before routing, so they see each request before an endpoint is
            // selected.
            app.UseMiddleware<ExternalControllersMiddleware>();
            app.UseMiddleware<KnownExceptionsHandlerMiddleware>();

            // Authentication and authorization come after routing so the [Authorize(Roles = ...)]
            // attributes on the selected endpoint are applied.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();
            app.MapControllers();

            await app.RunAsync();
        }
        catch (Exception ex)
        {
            // Only the base exception's message is logged, and the exception is not rethrown.
            _logger.Error("Error start Listener API Server. Message: " + ex.GetBaseException().Message);
        }
    }

    public void ConfigureServices(IServiceCollection services)
    {
        // The assembly holding the built-in controllers is added explicitly, followed by each
        // plugin's controllers assembly when a plugin supplies one.
        var mvcBuilder = services.AddMvc()
            .AddApplicationPart(typeof(ExternalCodeScannerController).Assembly);

        var additionalAssemblies = pluginsRunner.PluginInfos.Select(p => p.ControllersAssembly)
            .Where(a => a != null).ToArray();

        foreach (var additionalAssembly in additionalAssemblies)
        {
            mvcBuilder = mvcBuilder.AddApplicationPart(additionalAssembly);
        }

        services.AddEndpointsApiExplorer();
        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc("v1", new() { Title = "External API", Version = "v1" });

            // The XML documentation file is expected next to the executable and named after the
            // controllers' assembly.
            var xmlFilename = typeof(ExternalCodeScannerController).Assembly.GetName().Name + ".xml";
            var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFilename);
            c.IncludeXmlComments(xmlPath);

            // Declares the Authorization header as an API key and requires it on all operations,
            // so Swagger UI can send a bearer token.
            c.AddSecurityDefinition("API token", new Microsoft.OpenApi.OpenApiSecurityScheme()
            {
                Description = "API token authorization header",
                Name = "Authorization",
                In = Microsoft.OpenApi.ParameterLocation.Header,
                Type = Microsoft.OpenApi.SecuritySchemeType.ApiKey
            });
            c.AddSecurityRequirement(document => new()
            {
                [new Microsoft.OpenApi.OpenApiSecuritySchemeReference("API token", document)] = []
            });
        });

        services.AddAuthentication(options =>
        {
            options.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
            options.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
            options.DefaultScheme = JwtBearerDefaults.AuthenticationScheme;
        }).AddJwtBearer(options =>
        {
            // The issuer, the token lifetime and the signature against the RSA key are checked,
            // but the audience is not. Mapping roles from ClaimTypes.Role lets [Authorize(Roles =
            // ...)] match the role claims in the token.
            options.TokenValidationParameters = new TokenValidationParameters()
            {
                ValidateIssuer = true,
                ValidateAudience = false,
                ValidateLifetime = true,
                ValidateIssuerSigningKey = true,
                ValidIssuer = "https://issuer.example",                
                IssuerSigningKey = GetRsaPublicKeyFromXmlFile(),
                RoleClaimType = System.Security.Claims.ClaimTypes.Role
            };
            // Failures are only logged; returning a completed task leaves the default JWT bearer
            // response in place.
            options.Events = new JwtBearerEvents
            {
                OnAuthenticationFailed = c =>
                {
                    string errorMessage = "An error occurred processing your authentication.";
                    
                    var loggerFactory = c.HttpContext.RequestServices.GetRequiredService<ILoggerFactory>();
                    Microsoft.Extensions.Logging.ILogger logger = loggerFactory.CreateLogger("Authentication");
                    logger.LogError(c.Exception, errorMessage);
                    return Task.CompletedTask;
                }
            };
        });

        services.AddAuthorization();

        // Instances resolved with GetRequiredService right here come from the main provider during
        // configuration. The factory registrations are resolved on first use instead.
        // CommandsProcessor is the only service the listener container creates itself.
        services.AddSingleton(serviceProvider.GetRequiredService<GalraNoUrlHelper>());
        services.AddSingleton<CommandsProcessor>();
        services.AddSingleton<ICommunicationDataProvider>(_ => serviceProvider.GetRequiredService<ICommunicationDataProvider>());
        services.AddSingleton<IFailedRequestsService>(_ => serviceProvider.GetRequiredService<IFailedRequestsService>());
        services.AddSingleton<ISubscriber>(_ => serviceProvider.GetRequiredService<ISubscriber>());
        services.AddSingleton(serviceProvider.GetRequiredService<RALDATIA.Devices.Shared.Interfaces.IDeviceManager>());
        services.AddSingleton(serviceProvider.GetRequiredService<IPluginsRunner>());
        services.AddSingleton(_ => serviceProvider.GetRequiredService<GalraNo.EventsManagement.Abstractions.Clients.IEventsClient>());

        // Scoped, so each request gets its own manager and its own cached user context.
        services.AddScoped<IUserContextManager, HttpUserContextManager>();

        // The plugins runner is also exposed as IPluginsSearcher. Each plugin then adds its own
        // services to this container.
        services.AddSingleton<IPluginsSearcher>(pluginsRunner);
        foreach (var pluginInfo in pluginsRunner.PluginInfos) 
            pluginInfo.Register(services);
    }

    /// <summary>
    /// Loads the RSA public key used to verify token signatures from Key.xml; a missing or
    /// unreadable file is logged and rethrown.
    /// </summary>
    private RsaSecurityKey GetRsaPublicKeyFromXmlFile()
    {
        var filePath = FileHelper.BuildFullPath("Key.xml");

        try
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("RSA XML public key file not found.", filePath);
            }

            var publicKeyXml = File.ReadAllText(filePath);
            RSA rsa = RSA.Create();
            rsa.FromXmlString(publicKeyXml); // Load the key from XML

            return new RsaSecurityKey(rsa);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error loading RSA public key from XML: " + ex.Message);
            throw;
        }
    }
}
