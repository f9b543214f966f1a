using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Common.Devices;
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
    }

    private TaskCompletionSource<CodeScannedProcessResponseData>? _taskCompletionSource;

    public override async Task<TResult?> ProcessCommand<TData, TResult>(
        string command,
        TData? data
    ) where TResult : default where TData : default
    {
        // Every command is accepted and returns the default of TResult, so callers get null or
        // zero whatever the command or data.
        return default;
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        // Health check always succeeds without contacting the reader, so a reader that is
        // unreachable still reports as healthy.
        return Task.FromResult(
            new DeviceOperationResult(true, null, null, DeviceOperationFailReason.None)
        );
    }

    private void OnCodeScannedProcessResponse(CodeScannedProcessResponse<CodeScannedProcessResponseData> obj)
    {
        // Completes only a pending wait; with none set the response is dropped. SetResult throws
        // if the same source is completed twice.
        _taskCompletionSource?.SetResult(obj.Data);
    }
}
