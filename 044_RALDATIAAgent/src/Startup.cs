/*
 * ASP.NET Core startup for the agent's local web host. The constructor reads the HTTPS and
 * online-mode settings and collects controller assemblies from plugins. ConfigureServices
 * registers MVC with those plugin parts, Swagger, camel-case SignalR, health checks, integration
 * managers and AutoMapper, adding the background hosted services only in online mode and the
 * certificate service only with HTTPS. Configure then builds the request pipeline in order:
 * logging, an exception handler mapping known exception types to status codes and bodies, health,
 * HTTP blocking, Swagger, a CORS preflight shortcut, proxy, SignalR hubs, MVC and the static
 * renderer files.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using AutoMapper;
using RALDATIA.Agent.Exceptions;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.HostedServices;
using RALDATIA.Agent.Integrations.If6040;
using RALDATIA.Agent.Mapping;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Exceptions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.SignalR;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Integrations.Cisco;
using RALDATIA.Integrations.Dahua;
using RALDATIA.Integrations.ExtremeCloudIq;
using RALDATIA.Integrations.Lancom;
using RALDATIA.Integrations.Salto;
using RALDATIA.Services.Helpers;
using RALDATIA.Services.HostedServices;
using RALDATIA.Services.Middlewares;
using RALDATIA.WebApi.Controllers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.OpenApi;
using Microsoft.Win32;
using Newtonsoft.Json;
using GalraNo.Common.Models;
using NLog;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using NetworkHelper = RALDATIA.Services.Helpers.NetworkHelper;

namespace RALDATIA.Agent;

public class Startup
{
    /// <summary>
    /// Read once from "Application.OnlineMode"; when false, none of the heartbeat, queue, content,
    /// screenshot or SignalR client hosted services are registered.
    /// </summary>
    private readonly bool _onlineMode;

    /// <summary>
    /// Decides both whether CertificateHostedService is registered and whether BlockHttpMiddleware
    /// joins the pipeline.
    /// </summary>
    private readonly bool _useHttps;
    private readonly string _autoMapperLicenseKey;
    /// <summary>
    /// Plugin assemblies that carry controllers; used as MVC application parts and to locate
    /// per-plugin Swagger XML files.
    /// </summary>
    private readonly Assembly[] _controllersAssemblies;

    public Startup(IConfiguration configuration,
        IAppSettingsProvider appSettingsProvider,
        IPluginsRunner pluginsRunner)
    {
        Configuration = configuration;
        _useHttps = NetworkHelper.GetUseHttps(appSettingsProvider);
        _onlineMode = GetIsApplicationOnlineMode(appSettingsProvider);
        _autoMapperLicenseKey = LicenseHelper.GetAutoMapperLicenseKey(configuration);

        // Plugins whose ControllersAssembly is null are dropped, so they add neither controllers
        // nor documentation.
        _controllersAssemblies = pluginsRunner.PluginInfos.Select(p => p.ControllersAssembly).Where(a => a != null)
            .ToArray();
    }

    public IConfiguration Configuration { get; }

    // This method gets called by the runtime. Use this method to add services to the container.
    // For more information on how to configure your application, visit https://go.microsoft.com/fwlink/?LinkID=398940
    public void ConfigureServices(IServiceCollection services)
    {
        // Endpoint routing is turned off because Configure uses UseMvc, which refuses to run while
        // endpoint routing is enabled.
        var mvcBuilder = services.AddMvc(i => i.EnableEndpointRouting = false);
        foreach (var assembly in _controllersAssemblies)
        {
            mvcBuilder = mvcBuilder.AddApplicationPart(assembly);
        }
        
        // The built-in controller assemblies are added after the plugin ones, so every source of
        // controllers ends up in the same MVC application.
        mvcBuilder.AddApplicationPart(typeof(DevicesController).Assembly);
        mvcBuilder.AddApplicationPart(typeof(RALDATIA.Services.WebApiListener.Controllers.ExternalCodeScannerController).Assembly);
        // Controllers are registered in the service collection and resolved from it, rather than
        // created by the default activator.
        mvcBuilder.AddControllersAsServices();

        services.AddSwaggerGen(c =>
        {
            c.SwaggerDoc("v1", new OpenApiInfo {Title = "Device Manager API", Version = "v1"});

            // The XML documentation files for the agent and the two built-in controller assemblies
            // are expected in the application base directory, named after each assembly.
            var xmlFile = Assembly.GetExecutingAssembly().GetName().Name + ".xml";
            var xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
            c.IncludeXmlComments(xmlPath);
            
            xmlFile = typeof(DevicesController).Assembly.GetName().Name + ".xml";
            xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
            c.IncludeXmlComments(xmlPath);
            
            xmlFile = typeof(RALDATIA.Services.WebApiListener.Controllers.ExternalCodeScannerController).Assembly.GetName().Name +
                      ".xml";
            xmlPath = Path.Combine(AppContext.BaseDirectory, xmlFile);
            c.IncludeXmlComments(xmlPath);
            
            // Include XML comments for each plugin
            foreach (var assembly in _controllersAssemblies)
            {
                // A plugin's XML file is looked for beside its DLL with the same base name, e.g.
                // Plugin.dll gives Plugin.xml; plugins without one are skipped.
                xmlPath = Path.ChangeExtension(assembly.Location, ".xml");
                if (File.Exists(xmlPath))
                    c.IncludeXmlComments(xmlPath);
            }
        });
        services.AddSignalR().AddJsonProtocol(options =>
        {
            // Property names and dictionary keys go out in camel case, so a property DeviceName is
            // sent to hub clients as "deviceName".
            options.PayloadSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            options.PayloadSerializerOptions.DictionaryKeyPolicy = JsonNamingPolicy.CamelCase;
        });
        // Makes the same configuration instance that Startup received resolvable from the
        // container.
        services.AddSingleton(Configuration);
        services.AddHostedService<NotificationManagerService>();

        // Registers a check named "UI", which Configure exposes at /health.
        services.AddHealthChecks().AddCheck<AgentHealthCheck>("UI");
        if (_onlineMode)
        {
            services.AddHostedService<HeartBeatHostedService>();
            // Регистрация очереди фоновых задач. Вроде это рекомендуется оформить через DI, чтобы контейнер контролировал жизненный цикл, появится интерфейс, который не придется использовать профильно от типоконкретной реализации
            services.AddSingleton<IBackgroundTaskQueue, BackgroundTaskQueue>();
            services.AddHostedService<ContentDeliveryHostedService>();
            services.AddHostedService<ScreenShotHostedService>();
            
            // Обработчик фоновой очереди
            services.AddHostedService<TaskQueueProcessingHostedService>();
            
            services.AddHostedService<DeviceManagementClientSignalRHostedService>();
        }
        
        if (_useHttps)
        {
            // Registered only when HTTPS is enabled.
            services.AddHostedService<CertificateHostedService>();
        }

        services.AddSingleton<If6040ClientManager>();

        services.AddSingleton<CiscoIseManager>();
        services.AddMemoryCache();
        // Each integration adds its own types into this same service collection.
        SaltoManager.RegisterTypes(services);
        ExtremeCloudIqManager.RegisterTypes(services);
        CiscoIseManager.RegisterTypes(services);
        LancomManager.RegisterTypes(services);
        DahuaProvider.RegisterTypes(services);

        services.AddAutoMapper(c =>
        {
            // With AllowNullCollections, a null source collection maps to null rather than to an
            // empty collection.
            c.AllowNullCollections = true;
            c.AddProfile<WayFindingProfile>();
            // AutoMapper 14 (the served version) takes no license key.
        });
    }

    // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        // Logging middleware is first, so it wraps every later stage, including the exception
        // handler's responses.
        app.UseMiddleware<LoggingMiddleware>();
        app.UseExceptionHandler(errorApp =>
        {
            errorApp.Run(async context =>
            {
                // The feature holds the exception caught further down the pipeline; the chain
                // below picks the first matching type, so a subclass must be tested before its
                // base type.
                var exceptionHandlerPathFeature = context.Features.Get<IExceptionHandlerPathFeature>();
                var exception = exceptionHandlerPathFeature?.Error;
                if (exception is DeviceNotFoundException deviceNotFoundException)
                {
                    // A missing device is answered as 400 with a plain-text message naming its
                    // functional class and instance name.
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    context.Response.ContentType = "text/plain";
                    await context.Response.WriteAsync(
                        $"Device not found. Class: {deviceNotFoundException.DeviceFunctionalClass}. Instance name: {deviceNotFoundException.InstanceName}");
                }
                else if (exception is DeviceOperationException deviceOperationException)
                {
                    // Usage errors count as the caller's fault (400); any other fail reason is
                    // 500, and both send the DeviceOperationResult as JSON.
                    if (deviceOperationException.FailReason == DeviceOperationFailReason.UsageErrors)
                    {
                        context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                        context.Response.ContentType = "application/json";
                    }
                    else
                    {
                        context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                        context.Response.ContentType = "application/json";
                    }

                    var text = JsonConvert.SerializeObject(deviceOperationException.DeviceOperationResult);
                    await context.Response.WriteAsync(text);
                }
                else if (exception is OperationException operationException)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.InternalServerError;
                    context.Response.ContentType = "text/plain";
                    // The body is the Newtonsoft serialization of an OperationResult carrying
                    // false and the exception message.
                    var result = new OperationResult(false, operationException.Message);
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
                }
                else if (exception is ControllerArgumentNullException controllerArgumentNullException)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    context.Response.ContentType = "text/plain";
                    // For a parameter named "deviceId" the body reads: Argument 'deviceId' is null
                    // or empty.
                    var result = $"Argument '{controllerArgumentNullException.ParamName}' is null or empty.";
                    await context.Response.WriteAsync(result);
                }
                else if (exception is InvalidRequestDataException invalidDataException)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    context.Response.ContentType = "application/json";
                    // The message is HTML-encoded and then apostrophes are restored, e.g. Bad <id>
                    // 'x' becomes Bad &lt;id&gt; 'x', before being wrapped with the trace
                    // identifier.
                    var message = System.Web.HttpUtility.HtmlEncode(invalidDataException.Message)
                        .Replace("&#39;", "'");
                    await context.Response.WriteAsync(
                        text: System.Text.Json.JsonSerializer.Serialize(
                            new ExceptionResult(context.TraceIdentifier, message)));
                }
                else if (exception is NotFoundException notFoundException)
                {
                    // NotFoundException maps to 404 and InvalidConfigurationException below maps
                    // to 503, each with its message as plain text.
                    context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                    context.Response.ContentType = "text/plain";
                    await context.Response.WriteAsync(notFoundException.Message);
                }
                else if (exception is InvalidConfigurationException invalidConfigurationException)
                {
                    context.Response.StatusCode = (int)HttpStatusCode.ServiceUnavailable;
                    context.Response.ContentType = "text/plain";
                    await context.Response.WriteAsync(invalidConfigurationException.Message);
                }
                else
                {
                    // Any other exception is only logged and no body is written, so the response
                    // keeps the 500 status the exception handler middleware set.
                    LogManager.GetCurrentClassLogger().Error(exception, exception?.Message ?? "Empty message");
                }
            });
        });

        // Matching /health requests are answered here and never reach the HTTP blocking middleware
        // or any later stage.
        app.UseHealthChecks("/health");

        if (_useHttps)
        {
            app.UseMiddleware<BlockHttpMiddleware>();
        }

        app.UseSwagger();
        // The relative endpoint resolves against the Swagger UI page, pointing at the document
        // registered as "v1".
        app.UseSwaggerUI(c => { c.SwaggerEndpoint("./v1/swagger.json", "Device Manager API v1"); });

        // Disable strong origin check, and redirect to other methods inside (e.g. GET, POST, etc.)
        app.Use(async (context, next) =>
        {
            // Preflight requests are answered right here with an empty body and the default 200
            // status, so they never reach CORS, routing, hubs or MVC.
            if (context.Request.Method == "OPTIONS")
            {
                context.Response.Headers.Append("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE, OPTIONS");
                // The array adds two header values: "Content-Type, Accept" and "x-requested-with".
                context.Response.Headers.Append("Access-Control-Allow-Headers", new[] { "Content-Type, Accept", "x-requested-with" });
                context.Response.Headers.Append("Access-Control-Allow-Credentials", "true");
                // Browsers may cache the preflight answer for 1728000 seconds, which is 20 days.
                context.Response.Headers.Append("Access-Control-Max-Age", "1728000");
                // An origin header already set by earlier middleware is kept; otherwise any origin
                // is allowed.
                if (!context.Response.Headers.ContainsKey("Access-Control-Allow-Origin"))
                {
                    context.Response.Headers.Append("Access-Control-Allow-Origin", "*");
                }

                return;
            }
            else if (context.Request.Method == "POST")
            {
                // POST responses get these headers before continuing down the pipeline; other
                // methods pass through unchanged.
                context.Response.Headers.Append("Access-Control-Allow-Credentials", "true");
                context.Response.Headers.Append("Access-Control-Allow-Headers", "*");
            }

            await next.Invoke();
        });

        // Non-preflight requests from any origin receive the CORS headers here.
        app.UseCors(policyBuilder => { policyBuilder.AllowAnyOrigin(); });

        app.UseMiddleware<PlatformProxyMiddleware>();

        // Routing and endpoints serve only the SignalR hubs; controllers are handled afterwards by
        // UseMvc, which uses its own routing.
        app.UseRouting();

        // Each hub is reached at its path, e.g. clients connect to /hubs/Bus for BusHub.
        app.UseEndpoints(c =>
        {
            c.MapHub<BarcodeScannersHub>("/hubs/BarcodeScanners");
            c.MapHub<RfidReaderHub>("/hubs/RfidReaders");
            c.MapHub<ProximitySensorsHub>("/hubs/ProximitySensors");
            c.MapHub<PhonesHub>("/hubs/Phones");
            c.MapHub<ProjectsHub>("/hubs/Projects");
            c.MapHub<NotificationsHub>("/hubs/Notifications");
            c.MapHub<RecognitionHub>("/hubs/Recognition");
            c.MapHub<BusHub>("/hubs/Bus");
            c.MapHub<RoomBookingHub>("/hubs/RoomBooking");
            c.MapHub<CardCollectorHub>("/hubs/card-collector");
            c.MapHub<PageScannerHub>("/hubs/page-scanner");
            c.MapHub<StationSignalRHub>("/hubs/Station");
        });

        app.UseMvc();

        // The folder is created at startup because PhysicalFileProvider requires an existing
        // directory and throws otherwise.
        var filesFolder = FilesHelper.RendererFolderPath;
        if (!Directory.Exists(filesFolder))
            Directory.CreateDirectory(filesFolder);

        // Provide a static file mapping for the ONNX files to give Kestrel as much flexibility
        // as the manner which these files will be served.
        // Преставление статического файла сопоставления файлов ONNX для максимально гибкого использования Kestrel
        // то как эти файлы будут работать
        var provider = new FileExtensionContentTypeProvider
        {
            Mappings = { [".onnx"] = "onnxruntime-web" }
        };

        // Files in the renderer folder are served under /renderer, e.g. model.onnx at
        // /renderer/model.onnx with content type "onnxruntime-web"; as this comes after MVC, it
        // only serves requests no controller route matched.
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new PhysicalFileProvider(filesFolder),
            RequestPath = "/renderer",
            ContentTypeProvider = provider
        });
    }

    /// <summary>
    /// Returns false when "Application.OnlineMode" is missing; being static, it can be called
    /// without a Startup instance.
    /// </summary>
    public static bool GetIsApplicationOnlineMode(IAppSettingsProvider appSettingsProvider)
    {
        return appSettingsProvider.GetValueOrDefault("Application.OnlineMode", false);
    }
}
