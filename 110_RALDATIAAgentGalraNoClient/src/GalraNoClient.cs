/*
 * Sends JSON data from the agent to a platform over HTTP and queues sends that fail, or that
 * happen while offline, for later resending. GalraNoClient wraps a Flurl client built on
 * GalraNoHttpClient, whose handler chain runs CheckActivationHandler, then ProxyHttpClientHandler,
 * then a SocketsHttpHandler. The static proxy and connection settings on GalraNoHttpClient are set
 * by CalculateAndCheckProxy and ApplyConnectionSettings and are read when a handler is
 * constructed, so they must be set before a client is created to apply to it. The device access
 * token sits in the Authorization header and is reapplied when the data provider raises
 * PropertyChanged. GalraNoUrlHelper resolves service URLs from settings against the base URL.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using NLog;
using Flurl;
using Flurl.Http;
using RALDATIA.Agent.GalraNoClient.Extensions;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using Newtonsoft.Json;


namespace RALDATIA.Agent.GalraNoClient
{
    /// <summary>
    /// The constructor subscribes to the data provider's PropertyChanged and Dispose unsubscribes;
    /// until Dispose runs, the provider's delegate keeps this client reachable.
    /// </summary>
    public class GalraNoClient : FlurlClient, IDisposable
    {
        public const string ErrorReportsController = "ErrorReports";

        public const string DevicesController = "devices";
        public const string PackageReleasesController = "PackageReleases";
        public const string PluginsController = "Plugins";
        private readonly IFailedRequestsService _failedRequestsService;
        private readonly ICommunicationDataProvider _communicationDataProvider;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Passes null for deviceNotActivated, so CheckActivationHandler never raises a callback
        /// for clients built this way.
        /// </summary>
        public GalraNoClient(string baseUrl, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService = null) : this(baseUrl, communicationDataProvider, failedRequestsService, null)
        {
        }

        /// <summary>
        /// The whole handler chain is built here, so the proxy type, proxy object and connection
        /// timeouts in force at this moment are the ones this client keeps.
        /// </summary>
        public GalraNoClient(string baseUrl, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService, Action deviceNotActivated) : base(new GalraNoHttpClient(deviceNotActivated))
        {
            BaseUrl = baseUrl;
            _failedRequestsService = failedRequestsService;
            _communicationDataProvider = communicationDataProvider;
            _communicationDataProvider.PropertyChanged += OnDeviceInfoProviderPropertyChanged;
            // Applied at construction so the first request already carries the token when the
            // provider has one.
            SetAccessToken();
        }

        public void Dispose()
        {
            _communicationDataProvider.PropertyChanged -= OnDeviceInfoProviderPropertyChanged;
            base.Dispose();
        }

        private void OnDeviceInfoProviderPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A DeviceId change also lands here, but SetAccessToken reads only AccessToken, so it
            // just reapplies the current token.
            if (e.PropertyName == nameof(_communicationDataProvider.DeviceId) || e.PropertyName == nameof(_communicationDataProvider.AccessToken))
            {
                SetAccessToken();
            }
        }

        private void SetAccessToken()
        {
            // A null or empty token leaves whatever Authorization header was set earlier in place
            // rather than clearing it.
            if (!string.IsNullOrEmpty(_communicationDataProvider.AccessToken))
            {
                // Produces an Authorization header with the scheme Device followed by the raw
                // token.
                var headerValue = new AuthenticationHeaderValue("Device", _communicationDataProvider.AccessToken);
                HttpClient.DefaultRequestHeaders.Authorization = headerValue;
            }
        }
        
        /// <summary>
        /// Both POST overloads and the PUT wrapper funnel into SendJsonRepeatIfFailed; this one and
        /// the PUT one pass repeatOnBadRequest as false.
        /// </summary>
        public async Task<Guid> PostJsonRepeatIfFailed(object data, bool imp, params object[] urlSegments)
        {
            return await SendJsonRepeatIfFailed(true, data, imp, false, urlSegments);
        }

        public async Task<Guid> PostJsonRepeatIfFailed(object data, bool imp, bool repeatOnBadRequest, params object[] urlSegments)
        {
            return await SendJsonRepeatIfFailed(true, data, imp, repeatOnBadRequest, urlSegments);
        }

        public async Task<Guid> PutJsonRepeatIfFailed(object data, bool imp, params object[] urlSegments)
        {
            return await SendJsonRepeatIfFailed(false, data, imp, false, urlSegments);
        }

        /// <summary>
        /// Offline, no request is made: the data goes straight to the failed-requests queue and the
        /// queue id (or Guid.Empty without a service) is returned. Online, the Guid from the
        /// response is returned; a FlurlHttpException is either requeued or logged as dropped, and
        /// is rethrown in both cases.
        /// </summary>
        public async Task<Guid> SendJsonRepeatIfFailed(bool post, object data, bool imp, bool repeatOnBadRequest, params object[] urlSegments)
        {
            if (!_communicationDataProvider.IsApplicationOnlineMode)
            {
                return AddFailedRequest(post, data, imp, urlSegments);
            }

            try
            {
                var request = Request(urlSegments);
                return post
                    ? await request.PostJsonAsync(data)
                                   .EnsureSuccessStatusCodeReadContentReceiveJson<Guid>()
                    : await request.PutJsonAsync(data)
                                   .EnsureSuccessStatusCodeReadContentReceiveJson<Guid>();
            }
            catch (FlurlHttpException ex)
            {
                if (ShouldRequeue(ex, repeatOnBadRequest))
                {
                    AddFailedRequest(post, data, imp, urlSegments, DescribeFailure(ex));
                }
                else
                {
                    _logger.Warn($"{(post ? "POST" : "PUT")} {Request(urlSegments).Url} failed ({DescribeFailure(ex)}), the call is not retryable and the data is dropped. Important: {imp}");
                }

                // Rethrown even after requeueing, so callers see the failure while the queued copy
                // is resent later.
                throw;
            }
        }

        /// <summary>
        /// Worked cases: no response gives true; 503 gives true; 404 gives false; 400 gives true
        /// only with repeatOnBadRequest. A null exception also yields a null status and so true.
        /// </summary>
        public static bool ShouldRequeue(FlurlHttpException ex, bool repeatOnBadRequest)
        {
            var statusCode = ex?.StatusCode;
            // No response arrived at all: the data may never have reached the platform, so always requeue.
            if (statusCode == null)
            {
                return true;
            }

            // Server side failure: retry later.
            if (statusCode >= 500)
            {
                return true;
            }

            // 400: the payload is rejected, requeue only when explicitly requested.
            return repeatOnBadRequest && statusCode == 400;
        }

        /// <summary>
        /// Gives text such as HTTP 503; the timeout test comes after the status test because a
        /// timeout carries no status.
        /// </summary>
        private static string DescribeFailure(FlurlHttpException ex)
        {
            if (ex.StatusCode != null)
            {
                return $"HTTP {ex.StatusCode}";
            }

            // FlurlHttpTimeoutException derives from FlurlHttpException, so it reaches this branch
            // as the base type.
            return ex is FlurlHttpTimeoutException
                ? "client side timeout, no response received"
                : "no response received";
        }

        /// <summary>
        /// The stored URL is built from the current BaseUrl plus the segments. A null queueReason
        /// marks the offline path and is logged at Debug; a reason marks a failed call and is
        /// logged as a warning. Returns Guid.Empty when no service was supplied.
        /// </summary>
        private Guid AddFailedRequest(bool post, object data, bool imp, object[] urlSegments, string queueReason = null)
        {
            var fullUrl = Request(urlSegments).Url.ToString();
            var verb = post ? "POST" : "PUT";
            if (_failedRequestsService == null)
            {
                _logger.Warn($"No failed requests service, {verb} {fullUrl} data is dropped. Important: {imp}");
                return Guid.Empty;
            }

            var requestId = _failedRequestsService.AddRequest(post, fullUrl, data, imp);
            if (queueReason == null)
            {
                _logger.Debug($"Queued {verb} {fullUrl} for resend. Id: {requestId}, important: {imp}");
            }
            else
            {
                _logger.Warn($"{verb} {fullUrl} failed ({queueReason}), queued for resend. Id: {requestId}, important: {imp}");
            }

            return requestId;
        }

    }

    /// <summary>
    /// All settings below are static, so they are shared by every client in the process and take
    /// effect only for handlers built after they change.
    /// </summary>
    public class GalraNoHttpClient : HttpClient
    {
        public static string ManualProxyUser { get; set; }
        public static string ManualProxyPassword { get; set; }
        public static string ManualProxyAddress { get; set; }
        public static Enums.ProxyType ProxyType { get; set; }
        /// <summary>
        /// Read once in the constructor and handed to ProxyHttpClientHandler.
        /// </summary>
        public static bool DisableServerCertificateValidation { get; set; }

        // Null means leave the .NET default untouched.
        // Values are read from the app settings by ApplyConnectionSettings and stay null until it runs.
        public static TimeSpan? PooledConnectionIdleTimeout { get; set; }
        public static TimeSpan? PooledConnectionLifetime { get; set; }
        public static TimeSpan? ConnectTimeout { get; set; }

        /// <summary>
        /// CheckActivationHandler is the outer handler, so it sees each response after the proxy
        /// handler and socket handler have finished with it.
        /// </summary>
        public GalraNoHttpClient(Action deviceNotActivated) : base(
                                                                   new CheckActivationHandler(deviceNotActivated)
                                                                       { InnerHandler = new ProxyHttpClientHandler(DisableServerCertificateValidation) })
        {
        }

        /// <summary>
        /// Must run before clients are created, since ApplyConnectionSettingsTo is called only from
        /// the ProxyHttpClientHandler constructor.
        /// </summary>
        public static void ApplyConnectionSettings(IAppSettingsProvider appSettings)
        {
            PooledConnectionIdleTimeout = ReadTimeoutSec(appSettings, "GalraNoClient.PooledConnectionIdleTimeoutSec");
            PooledConnectionLifetime = ReadTimeoutSec(appSettings, "GalraNoClient.PooledConnectionLifetimeSec");
            ConnectTimeout = ReadTimeoutSec(appSettings, "GalraNoClient.ConnectTimeoutSec");

            LogManager.GetCurrentClassLogger().Trace(
                $"Http connection settings: PooledConnectionIdleTimeout={Describe(PooledConnectionIdleTimeout)}, " +
                $"PooledConnectionLifetime={Describe(PooledConnectionLifetime)}, " +
                $"ConnectTimeout={Describe(ConnectTimeout)}");
        }

        /// <summary>
        /// Only non-null values are copied, so unset settings keep the SocketsHttpHandler defaults.
        /// </summary>
        public static void ApplyConnectionSettingsTo(SocketsHttpHandler handler)
        {
            if (PooledConnectionIdleTimeout != null)
            {
                handler.PooledConnectionIdleTimeout = PooledConnectionIdleTimeout.Value;
            }

            if (PooledConnectionLifetime != null)
            {
                handler.PooledConnectionLifetime = PooledConnectionLifetime.Value;
            }

            if (ConnectTimeout != null)
            {
                handler.ConnectTimeout = ConnectTimeout.Value;
            }
        }

        private static TimeSpan? ReadTimeoutSec(IAppSettingsProvider appSettings, string key)
        {
            // A missing key yields -1; zero and negatives also map to null, while 30 becomes a
            // 30-second TimeSpan.
            var sec = appSettings.GetValueOrDefault<int>(key, -1);
            return sec > 0 ? TimeSpan.FromSeconds(sec) : null;
        }

        /// <summary>
        /// Used only for the trace line; null prints as the .NET default text.
        /// </summary>
        private static string Describe(TimeSpan? value) => value?.ToString() ?? ".NET default";
        
        /// <summary>
        /// A non-empty proxy address selects manual settings whatever UseSystemProxy says (first
        /// and last branches). With no address, system proxy is chosen only when UseSystemProxy is
        /// on and a system proxy is detected; otherwise no proxy.
        /// </summary>
        public static async Task CalculateAndCheckProxy(IAppSettingsProvider appSettings)
        {
            var proxyAddress = appSettings.GetValueOrDefault<string>("Application.ProxyAddress", string.Empty);
            var proxyUser = appSettings.GetValueOrDefault<string>("Application.ProxyUser", string.Empty);
            var proxyPassword = appSettings.GetValueOrDefault<string>("Application.ProxyPassword", string.Empty);
            var useSystemProxy = appSettings.GetValueOrDefault<bool>("Application.UseSystemProxy", true);
            var proxyByPass = appSettings.GetValueOrDefault<string>("Application.ProxyByPass", string.Empty);

            if (useSystemProxy && !string.IsNullOrEmpty(proxyAddress))
            {
                ProxyType = Enums.ProxyType.ManualProxySettings;
            }
            else if (useSystemProxy && string.IsNullOrEmpty(proxyAddress))
            {
                ProxyType = DefaultProxy.IsSystemProxySet() ? Enums.ProxyType.SystemProxySetings : Enums.ProxyType.NoProxy;
            }
            else if (!useSystemProxy && string.IsNullOrEmpty(proxyAddress))
            {
                ProxyType = Enums.ProxyType.NoProxy;
            }
            else
            {
                ProxyType = Enums.ProxyType.ManualProxySettings;
            }

            if (ProxyType == Enums.ProxyType.ManualProxySettings)
            {
                // The TryCreate result is ignored; on failure uri stays null, which the scheme
                // check below also catches.
                Uri.TryCreate(proxyAddress, UriKind.Absolute, out var uri);
                // An invalid address only logs an error: ProxyType stays manual and the earlier
                // DefaultProxy and manual values are left unchanged.
                if (!string.IsNullOrEmpty(uri?.Scheme))
                {
                    ManualProxyAddress = proxyAddress;
                    ManualProxyUser = proxyUser;
                    ManualProxyPassword = proxyPassword;
                    // Bypass entries are split on semicolons with empties dropped, so a;;b gives
                    // two entries; the true argument also bypasses local addresses.
                    var byPassArray = proxyByPass.Split(';', StringSplitOptions.RemoveEmptyEntries);
                    // Replaces the process-wide HttpClient.DefaultProxy, which
                    // ProxyHttpClientHandler later assigns to its socket handler.
                    DefaultProxy = new System.Net.WebProxy(ManualProxyAddress, true, byPassArray)
                        { Credentials = new System.Net.NetworkCredential(ManualProxyUser, ManualProxyPassword) };
                }
                else
                {
                    LogManager.GetCurrentClassLogger().Error("Invalid application manual proxy address " + proxyAddress);
                }
            }

            // The connectivity checks below only log their outcome; they never change ProxyType or
            // the proxy.
            var platformUrl = appSettings.GetValueOrDefault<string>("GalraNoClient.BaseUrl", string.Empty);
            switch (ProxyType)
            {
                case Enums.ProxyType.ManualProxySettings:
                    if (await SystemProxyExtensions.IsConnectionOk(platformUrl))
                    {
                        LogManager.GetCurrentClassLogger().Trace("Application proxy settings '" + proxyAddress + "' for application in use");
                    }
                    else
                    {
                        LogManager.GetCurrentClassLogger().Error("Unable connect to the platform, manual connection settings " + proxyAddress + " is invalid");
                    }

                    break;
                case Enums.ProxyType.SystemProxySetings:
                    if (await SystemProxyExtensions.IsConnectionOk(platformUrl))
                    {
                        LogManager.GetCurrentClassLogger().Trace("System proxy settings for application in use");
                    }
                    else
                    {
                        LogManager.GetCurrentClassLogger().Error("Unable connect to the platform, connection settings is invalid");
                    }

                    break;
                case Enums.ProxyType.NoProxy:
                    LogManager.GetCurrentClassLogger().Trace("Application dont use the proxy");
                    break;
            }
        }
    }

    /// <summary>
    /// Raises DeviceNotActivated when a response is 401 and its Device-Status header holds the
    /// NotActivated status name or Not found; the response itself is passed back unchanged.
    /// </summary>
    public class CheckActivationHandler : DelegatingHandler
    {
        /// <summary>
        /// Enum ToString gives the member name, which is the text matched against the header
        /// values.
        /// </summary>
        private static readonly string StatusNotActivatedString = RALDATIA.Agent.Shared.Enums.GalraNoDeviceStatus.NotActivated.ToString();
        private static readonly string StatusNotFoundString = "Not found";
        private static readonly string DeviceStatusHeaderKey = "Device-Status";
        
        public Action DeviceNotActivated { get; }

        public CheckActivationHandler(Action deviceNotActivated)
        {
            DeviceNotActivated = deviceNotActivated;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            var res = await base.SendAsync(request, cancellationToken);
            if (DeviceNotActivated != null)
            {
                // Contains is checked first because GetValues throws when the header is absent.
                if (res.StatusCode == System.Net.HttpStatusCode.Unauthorized &&
                    res.Headers.Contains(DeviceStatusHeaderKey) &&
                    (res.Headers.GetValues(DeviceStatusHeaderKey).Any(x => x == StatusNotActivatedString) || res.Headers.GetValues(DeviceStatusHeaderKey).Any(x => x == StatusNotFoundString)))
                {
                    DeviceNotActivated?.Invoke();
                }
            }

            return res;
        }
    }

    /// <summary>
    /// Owns the SocketsHttpHandler that actually sends requests and sets its proxy, TLS options and
    /// timeouts once, at construction.
    /// </summary>
    public class ProxyHttpClientHandler : DelegatingHandler
    {
        private readonly SocketsHttpHandler _socketsHttpHandler;

        public ProxyHttpClientHandler(bool disableServerCertificateValidation)
        {
            _socketsHttpHandler = new SocketsHttpHandler();
            // NoProxy sets the proxy to null; manual and system types both take
            // HttpClient.DefaultProxy as it stands now.
            switch (GalraNoHttpClient.ProxyType)
            {
                case Enums.ProxyType.NoProxy:
                    _socketsHttpHandler.Proxy = null;
                    break;
                default:
                    _socketsHttpHandler.Proxy = HttpClient.DefaultProxy;
                    break;
            }

            if (disableServerCertificateValidation)
            {
                _socketsHttpHandler.SslOptions = new System.Net.Security.SslClientAuthenticationOptions()
                {
                    RemoteCertificateValidationCallback = (sender, cert, cetChain, policyErrors) => { return policyErrors == System.Net.Security.SslPolicyErrors.None; }
                };
            }

            // Connection settings still null keep the handler's own defaults.
            GalraNoHttpClient.ApplyConnectionSettingsTo(_socketsHttpHandler);

            InnerHandler = _socketsHttpHandler;
        }

        /// <summary>
        /// For system proxy, the proxy for each request is looked up and credentials for it are
        /// loaded from a generic Credential Manager entry whose target is the proxy host, falling
        /// back to the default credentials. For manual settings proxyUri is only used for the 407
        /// log line.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
        {
            Uri proxyUri = null;
            System.Diagnostics.Debug.Assert(request.RequestUri != null, "request.RequestUri != null");
            string requestUrl = request.RequestUri.Host;
            switch (GalraNoHttpClient.ProxyType)
            {
                case Enums.ProxyType.ManualProxySettings:
                    proxyUri = new Uri(GalraNoHttpClient.ManualProxyAddress);
                    break;
                case Enums.ProxyType.SystemProxySetings:
                    proxyUri = _socketsHttpHandler.Proxy?.GetProxy(request.RequestUri);
                    if (proxyUri != null)
                    {
                        var proxyCredentials = new CredentialManagement.Credential()
                        {
                            Target = proxyUri.Host,
                            Type = CredentialManagement.CredentialType.Generic
                        };
                        // Credentials are written onto the shared proxy object on every request,
                        // so the last lookup wins for all users of that proxy.
                        _socketsHttpHandler.Proxy.Credentials = proxyCredentials.Load()
                                                                    ? new NetworkCredential(proxyCredentials.Username, proxyCredentials.Password)
                                                                    : CredentialCache.DefaultCredentials;
                    }

                    break;
                case Enums.ProxyType.NoProxy:
                    break;
            }

            var resp = await base.SendAsync(request, cancellationToken);
            // A 407 response is only logged; it is still returned to the caller as is.
            if (resp.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
            {
                System.Diagnostics.Debug.Assert(proxyUri != null, "proxyUri != null");
                LogManager.GetCurrentClassLogger().Error($"Proxy '{proxyUri.Host}:{proxyUri.Port}' needs authentication to access '{requestUrl}' host");
            }

            return resp;
        }
    }

    /// <summary>
    /// Service URLs come from settings; a relative value, or the built-in default when the key is
    /// absent, is appended to the base URL.
    /// </summary>
    public class GalraNoUrlHelper
    {
        private readonly IAppSettingsProvider _appSettingsProvider;

        public GalraNoUrlHelper(IAppSettingsProvider appSettingsProvider)
        {
            _appSettingsProvider = appSettingsProvider;
        }

        public string GetBaseUrl()
        {
            return _appSettingsProvider.GetValue<string>("GalraNoClient.BaseUrl");
        }

        public string GetDeviceManagementUrl()
        {
            return GetUrl("GalraNoClient.DeviceManagementUrl", "device-management");
        }

        public string GetUserManagementUrl()
        {
            return GetUrl("GalraNoClient.UserManagementUrl", "user-management");
        }

        public string GetScheduleManagementUrl()
        {
            return GetUrl("GalraNoClient.ScheduleManagementUrl", "schedule-management");
        }

        public string GetProjectManagementUrl()
        {
            return GetUrl("GalraNoClient.ProjectManagementUrl", "project-management");
        }

        public string GetCredentialsManagementUrl()
        {
            return GetUrl("GalraNoClient.CredentialsManagementUrl", "credentials-management");
        }

        public string GetWayFindingUrl()
        {
            return GetUrl("GalraNoClient.WayFindingUrl", "way-finding");
        }

        public string GetFileStorageUrl()
        {
            return GetUrl("GalraNoClient.FileStorageUrl", "file-storage");
        }

        public string GetEventsManagementUrl()
        {
            return GetUrl("GalraNoClient.EventsManagementUrl", "ereceptionist");
        }

        /// <summary>
        /// Absolute values are returned as they are. A relative one is joined by Url.Combine with
        /// one slash, so with a base ending in /api and no setting, the device-management URL ends
        /// in /api/device-management.
        /// </summary>
        public string GetUrl(string key, string defaultUrl = null)
        {
            var url = _appSettingsProvider.GetValueOrDefault(key, defaultUrl);
            return IsAbsoluteUrl(url) ? url : Url.Combine(GetBaseUrl(), url);
        }

        private bool IsAbsoluteUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out _);
        }
    }
}
