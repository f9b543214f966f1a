/*
 * Talks to WLED over a serial line through ComPortReader, writing newline-terminated JSON and
 * receiving lines in HandleReceivedData. Check writes a version request and waits up to two
 * seconds for a JSON line. HandleReceivedData passes that line over through a
 * TaskCompletionSource, and Check then parses its info section and logs it once. SendState
 * serializes the request and writes it without waiting for a reply. Both kinds of write run under
 * one async lock, so a state write cannot come between a check request and its reply.
 * _responseCompletionSource is the state that Check and the reader callback share.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Led.Wled.WledClientData;
using GalraNo.Common.Client.Extensions;
using NLog;

namespace RALDATIA.Led.Wled.Transports;

/// <summary>
/// Communicates with the WLED controller over the serial (USB) JSON API.
/// Responses are asynchronous json lines. Each response corresponds to a synchronous WLED request,
/// so operations are invoked one by one and the response is waited for.
/// </summary>
public class WledSerialTransport : IWledTransport
{
    /// <summary>
    /// Check expects the reply to carry an info object with a version; the trailing newline ends
    /// the serial JSON line.
    /// </summary>
    private const string CheckRequest = "{\"v\":true}\n";

    private static readonly TimeSpan CheckTimeout = TimeSpan.FromSeconds(2);
    /// <summary>
    /// The same serializer options the HTTP transport uses, so both transports send identical
    /// property names.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = HttpClientExtensions.GetDefaultJsonOptions();
    private readonly ComPortReader _comPortReader;
    private readonly bool _debugOutput;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private bool _versionIsPrinted;
    /// <summary>
    /// Set only while Check waits for a reply; HandleReceivedData reads it from the reader
    /// callback.
    /// </summary>
    private TaskCompletionSource<string> _responseCompletionSource;
    private readonly SemaphoreSlim _writeLock = AsyncLock.CreateLockObject();

    public WledSerialTransport(Options options)
    {
        _debugOutput = options.DebugOutput;

        // Framing is 8 data bits, no parity and one stop bit at the configured baud rate; the
        // reader gets Check as its check delegate and HandleReceivedData for incoming lines.
        _comPortReader = new ComPortReader
        {
            PortName = options.PortName,
            PortCaptionMask = options.PortCaptionMask,
            BaudRate = options.BaudRate,
            StopBits = StopBits.One,
            DataBits = 8,
            Parity = Parity.None,
            Check = Check,
            ReadHandler = HandleReceivedData,
        };
    }

    /// <inheritdoc />
    public Task<DeviceOperationResult> Open()
    {
        return _comPortReader.Initialize();
    }

    /// <inheritdoc />
    public async Task<DeviceOperationResult> Check()
    {
        // A closed port fails at once, without taking the lock or waiting for the timeout.
        var isPortOpened = _comPortReader.IsPortOpened();
        if (!isPortOpened.IsSuccessful)
        {
            return isPortOpened;
        }

        var response = await _writeLock.Lock(
            async () =>
            {
                // RunContinuationsAsynchronously keeps the awaiting Check from resuming inline
                // inside HandleReceivedData when TrySetResult is called.
                var completionSource = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Installed before the write so that a fast reply cannot arrive while no source is
                // set.
                _responseCompletionSource = completionSource;

                try
                {
                    var res = _comPortReader.Write(CheckRequest);
                    if (!res.IsSuccessful)
                    {
                        return new DeviceOperationResult<string>(false, res.Message);
                    }

                    // The reply races a two-second delay; if the delay wins, the check fails, and
                    // a later reply is only logged because the finally block has already cleared
                    // the source.
                    var responseTask = await Task.WhenAny(completionSource.Task, Task.Delay(CheckTimeout));
                    if (responseTask != completionSource.Task)
                    {
                        return new DeviceOperationResult<string>(false, "WLED response timeout.");
                    }

                    return new DeviceOperationResult<string>(await completionSource.Task, true);
                }
                finally
                {
                    // Cleared on every exit, including a failed write and a timeout, so later
                    // unsolicited lines go to debug logging.
                    _responseCompletionSource = null;
                }
            });
        if (!response.IsSuccessful)
        {
            return response;
        }

        WledInfoResponse info;
        try
        {
            // A JSON null or a reply without an info object leaves info null, which the version
            // test below rejects.
            info = JsonSerializer.Deserialize<WledSerialResponse>(response.Data, JsonOptions)?.Info;
        }
        catch (JsonException e)
        {
            return new DeviceOperationResult(false, $"Wrong WLED response: {e.Message}");
        }

        if (string.IsNullOrEmpty(info?.Version))
        {
            return new DeviceOperationResult(false, "Wrong WLED response: no version info.");
        }

        if (!_versionIsPrinted)
        {
            _versionIsPrinted = true;
            _logger.Info($"Name: {info.Name}. Ver: {info.Version}. Leds: {info.Leds?.Count}");
        }

        return new DeviceOperationResult(true);
    }

    /// <inheritdoc />
    public Task<DeviceOperationResult> SendState(WledStateRequest request)
    {
        var json = JsonSerializer.Serialize(request, JsonOptions);
        if (_debugOutput)
        {
            _logger.Debug("WLED <- " + json);
        }

        // Writing under the lock keeps this line out of a pending check exchange; any reply to the
        // state write is not awaited.
        return _writeLock.Lock(() => Task.FromResult(_comPortReader.Write(json + "\n")));
    }

    /// <inheritdoc />
    public void Close()
    {
        _comPortReader.Close();
    }

    private void HandleReceivedData(string receivedData)
    {
        var completionSource = _responseCompletionSource;
        // Only a line starting with '{' completes a pending check, and TrySetResult ignores a
        // second such line. Other lines, and every line while no check waits, are logged only when
        // debug output is on.
        if (completionSource != null && receivedData.StartsWith('{'))
        {
            completionSource.TrySetResult(receivedData);
        }
        else if (_debugOutput)
        {
            _logger.Debug("WLED: " + receivedData);
        }
    }
}
