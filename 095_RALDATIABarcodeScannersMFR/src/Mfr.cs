/*
 * Turns a scanned-code command into a publish/subscribe round trip: it raises a scan result,
 * publishes a processing request, and waits up to five seconds for a response event. The
 * constructor subscribes the handler that completes the pending wait through the shared completion
 * source.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Messages;
using NLog;
using PubSub;

namespace RALDATIA.BarcodeScanners.MFR;

public class Mfr : BarcodeScanner<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private const int OperationTimeOut = 5000;

    private readonly IPublisher _publisher;

    private readonly ISubscriber _subscriber;

    public override string ManufacturerName { get => "evberia"; }

    public override string ModelName { get => "Multifunctional reader"; }

    public Mfr(
        IPublisher publisher,
        ISubscriber subscriber
    ) : base(publisher)
    {
        _publisher = publisher;
        _subscriber = subscriber;
        _subscriber.Subscribe<CodeScannedProcessResponse<CodeScannedProcessResponseData>>(this, OnCodeScannedProcessResponse);
    }

    /// <summary>
    /// Non-null only while ProcessCommand waits; the response handler completes it.
    /// </summary>
    private TaskCompletionSource<CodeScannedProcessResponseData>? _taskCompletionSource;

    public override async Task<TResult?> ProcessCommand<TData, TResult>(
        string command,
        TData? data
    ) where TResult : default where TData : default
    {
        // Only a scanned code is handled; any other command returns the default of TResult.
        if (command != CommandCodeScannedDto.CommandName || data is not CommandCodeScannedDto codeScanned)
        {
            return default;
        }

        // The code is raised as a scan, then handed to whoever processes it; the reader gets the
        // processing response, or, when none comes within OperationTimeOut, an empty title.
        _taskCompletionSource = new TaskCompletionSource<CodeScannedProcessResponseData>(TaskCreationOptions.RunContinuationsAsynchronously);
        // The completion source exists before the request is published, so an immediate response
        // still finds it.
        RaiseScanComplete(new BarcodeScanResult(codeScanned.Code, true));
        _publisher.Publish(new CodeScannedProcessRequest(codeScanned.Code));

        var responseTask = _taskCompletionSource.Task;
        CodeScannedProcessResponseData? response = null;
        // If no response comes within 5000 ms, Task.Delay finishes first, response stays null and
        // a warning is logged.
        if (await Task.WhenAny(responseTask, Task.Delay(OperationTimeOut)) == responseTask)
        {
            response = responseTask.Result;
        }
        else
        {
            _logger.Warn($"No response for code '{codeScanned.Code}'.");
        }

        // Cleared so that a response arriving after a timeout is dropped by the handler's null
        // check.
        _taskCompletionSource = null;
        object result = new CommandCodeScannedResultDto { Title = response?.Code };
        // Throws InvalidCastException unless TResult can hold a CommandCodeScannedResultDto.
        return (TResult?)result;
    }

    /// <summary>
    /// Reports success with no failure reason, without contacting the device.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt()
    {
        return Task.FromResult(
            new DeviceOperationResult(true, null, null, DeviceOperationFailReason.None)
        );
    }

    private void OnCodeScannedProcessResponse(CodeScannedProcessResponse<CodeScannedProcessResponseData> obj)
    {
        _taskCompletionSource?.SetResult(obj.Data);
    }
}
