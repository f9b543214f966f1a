using System;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Security;
using System.Net.WebSockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Extensions;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;

namespace RALDATIA.Agent.HostedServices
{
    public abstract class SignalRHostedService : IHostedService
    {
        protected IAppSettingsProvider AppSettingsProvider { get; }
        protected ILogger<SignalRHostedService> Logger { get; }
        public HubConnection HubConnection { get; private set; }
        public IDeviceInfoProvider DeviceInfoProvider { get; }

        private readonly IHealthService _healthService;
        private bool _isReconnecting;
        private readonly bool _useOnlyWebSockets;

        protected SignalRHostedService(
            ILogger<SignalRHostedService> logger, 
            IDeviceInfoProvider deviceInfoProvider,
            IHealthService healthService,
            IAppSettingsProvider appSettingsProvider)
        {
            Logger = logger;
            DeviceInfoProvider = deviceInfoProvider;
            _healthService = healthService;
            deviceInfoProvider.PropertyChanged += OnDeviceInfoProviderPropertyChanged;
            AppSettingsProvider = appSettingsProvider;
            _useOnlyWebSockets = appSettingsProvider.GetValueOrDefault<bool>("Application.SignalR.UseOnlyWebSockets", true);
        }

        public event Action<bool, bool> ConnectionChanged;
        public abstract string Url { get; }

        public virtual Task StartAsync(CancellationToken cancellationToken)
        {
            HubConnection = new HubConnectionBuilder()
                .WithUrl(Url, options =>
                {
                    if (_useOnlyWebSockets)
                    { 
                        options.SkipNegotiation = true;
                        options.Transports = HttpTransportType.WebSockets;
                    }

                    if (GalraNoHttpClient.DisableServerCertificateValidation)
                    {
                        options.WebSocketConfiguration = conf =>
                        {
                            conf.RemoteCertificateValidationCallback = (_, _, _, _) => true;
                        };
                        options.HttpMessageHandlerFactory =
                            a => new HttpClientHandler()
                            {
                                ServerCertificateCustomValidationCallback = (_, _, _, _) => true
                            };
                    }
                })
                .ConfigureLogging(logging =>
                {
                    logging.AddProvider(new NLogLoggerProvider());
                    logging.SetMinimumLevel(LogLevel.Information);
                    logging.AddFilter("Microsoft.AspNetCore.SignalR", LogLevel.Debug);
                    logging.AddFilter("Microsoft.AspNetCore.Http.Connections", LogLevel.Debug);
                })
                .Build();
            HubConnection.Closed += ConnectionClosed;
            Task.Run(async () => await Subscribe(cancellationToken), cancellationToken);
            return Task.CompletedTask;
        }

        private async Task ConnectionClosed(Exception arg)
        {
            ConnectionChanged?.Invoke(false, _isReconnecting);
            Logger.LogTrace(arg != null ? "SignalR connection to the Platform is lost. Message: " + arg.Message : "SignalR connection to the Platform is lost");
            
            if (_isReconnecting)
            {
                return;
            }
            _isReconnecting = true;
            var count = 0;
            while (true)
            {
                await Task.Delay(count < 10 ? 10_000 : 60_000);
                if (await Subscribe())
                {
                    break;
                }
                count++;
            }
            _isReconnecting = false;
        }

        public virtual Task StopAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private async Task<bool> Subscribe(CancellationToken cancellationToken = default)
        {
            if (DeviceInfoProvider.DeviceId != Guid.Empty)
            {
                return await _healthService.CallPlatformApi(async () =>
                {
                    await HubConnection.StartWithRetryAsync(cancellationToken);
                    
                    if (HubConnection.State != HubConnectionState.Connected)
                    {
                        throw new Exception("Error to subscribe for updates.");
                    }

                    ConnectionChanged?.Invoke(true, _isReconnecting);
                    await HubConnection.SendAsync("Subscribe", DeviceInfoProvider.DeviceId, cancellationToken);
                    Logger.LogInformation("Device subscribed for updates.");
                    return true;
                }, ServiceName + " subscribe");
            }

            return false;
        }

        public abstract string ServiceName { get; }

        private async void OnDeviceInfoProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DeviceInfoProvider.DeviceId))
            {
                var wasDisconnected = HubConnection.State == HubConnectionState.Disconnected;
                await HubConnection.StopAsync();
                if (wasDisconnected && !_isReconnecting && !await Subscribe())
                {
                    await ConnectionClosed(null);
                }
            }
        }
    }
}
