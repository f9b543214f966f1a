/*
 * Sends WLED JSON API calls over HTTP. Open builds an HttpClient rooted at the controller's /json/
 * path, Check fetches "info" and logs the controller details once, and SendState posts a state
 * request to "state". Every request goes through SendCommand, which returns "Device is not
 * initialized" when Open has not succeeded or Close has cleared the client, and turns any
 * exception into a failed result. Calling Open again disposes the earlier client first.
 */
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Led.Wled.WledClientData;
using GalraNo.Common.Client.Extensions;
using NLog;

namespace RALDATIA.Led.Wled.Transports;

/// <summary>
/// Communicates with the WLED controller over the HTTP JSON API.
/// </summary>
public class WledHttpTransport : IWledTransport
{
    /// <summary>
    /// Used as HttpClient.Timeout, so a request running past five seconds throws and fails through
    /// the catch block of SendCommand.
    /// </summary>
    private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(5);

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly string _ipAddress;
    private readonly bool _debugOutput;
    private HttpClient _httpClient;
    private bool _versionIsPrinted;

    public WledHttpTransport(Options options)
    {
        _ipAddress = options.IpAddress;
        _debugOutput = options.DebugOutput;
    }

    /// <inheritdoc />
    public Task<DeviceOperationResult> Open()
    {
        // An empty or whitespace address fails before any client is created, so later Check and
        // SendState calls report the device as not initialized.
        if (string.IsNullOrWhiteSpace(_ipAddress))
        {
            return Task.FromResult(new DeviceOperationResult(false, "IpAddress is not defined."));
        }

        _httpClient?.Dispose();
        // The trailing slash makes the relative paths "info" and "state" resolve to /json/info and
        // /json/state; without it they would replace the "json" segment.
        _httpClient = new HttpClient
        {
            BaseAddress = new Uri($"http://{_ipAddress}/json/"),
            Timeout = RequestTimeout,
        };

        return Task.FromResult(new DeviceOperationResult(true));
    }

    /// <inheritdoc />
    public async Task<DeviceOperationResult> Check()
    {
        var info = await SendCommand(client => HttpClientExtensions.Get<WledInfoResponse>(client, "info", CancellationToken.None));
        if (!info.IsSuccessful)
        {
            return info;
        }

        // Device identity is logged only on the first successful check; later checks stay silent.
        if (!_versionIsPrinted)
        {
            _versionIsPrinted = true;
            _logger.Info($"Name: {info.Data.Name}. Ver: {info.Data.Version}. Leds: {info.Data.Leds?.Count}");
        }

        return new DeviceOperationResult(true);
    }

    /// <inheritdoc />
    public async Task<DeviceOperationResult> SendState(WledStateRequest request)
    {
        if (_debugOutput)
        {
            _logger.Debug("WLED <- " + JsonSerializer.Serialize(request, HttpClientExtensions.GetDefaultJsonOptions()));
        }

        var result = await SendCommand(client => HttpClientExtensions.Post<WledStateResponse>(client, "state", request, CancellationToken.None));
        // Only transport success counts: the Success flag of the response body is not inspected,
        // and the typed payload is dropped.
        return result.IsSuccessful ? new DeviceOperationResult(true) : result;
    }

    /// <inheritdoc />
    public void Close()
    {
        _httpClient?.Dispose();
        _httpClient = null;
    }

    private async Task<DeviceOperationResult<T>> SendCommand<T>(Func<HttpClient, Task<T>> func)
    {
        // Read once into a local so a concurrent Close that nulls the field cannot slip in between
        // the null check and the call.
        var httpClient = _httpClient;
        if (httpClient == null)
        {
            return new DeviceOperationResult<T>(false, "Device is not initialized");
        }

        try
        {
            var data = await func(httpClient);
            return new DeviceOperationResult<T>(data, true);
        }
        catch (Exception e)
        {
            var message = e.Message;
            // Appending the inner message keeps the underlying cause visible, such as the socket
            // error that HttpRequestException wraps.
            if (e.InnerException != null)
            {
                message += " " + e.InnerException.Message;
            }

            return new DeviceOperationResult<T>(false, message);
        }
    }
}
