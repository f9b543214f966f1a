/*
 * Base class for barcode scanner devices. It tracks whether the scanner is enabled and which
 * barcode was read last, and it raises change notifications through SetProperty. A derived class
 * reports each scan through RaiseScanComplete, which stores the barcode, logs it, fires
 * ScanComplete and publishes a BarcodeScannedMessage. ReadBarcode turns this event flow into a
 * single blocking read with a timeout, and it restores the previous enabled state afterwards.
 */
using PubSub;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using NLog;


namespace RALDATIA.Devices.Common.Devices;

/// <summary>
///     Base class for barcode scannner
/// </summary>
/// <typeparam name="T">Device options type</typeparam>
public abstract class BarcodeScanner<T> : DeviceBase<T>, IBarcodeScanner where T : BarcodeScannerOptions, new()

{
    private readonly IPublisher _publisher;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Holds a value only while ReadBarcode is waiting. At any other time it is null, so
    /// OnScanComplete does nothing for scans that happen outside a read.
    /// </summary>
    private ManualResetEventSlim _readBarcodeEvent;

    private string _lasBarcode;

    private bool _isEnabled;

    /// <inheritdoc />
    public override DeviceFunctionalClass FunctionalClass { get; } = DeviceFunctionalClass.Barcode;

    protected BarcodeScanner(IPublisher publisher)
    {
        _publisher = publisher;
    }

    /// <inheritdoc />
    public string LastBarcode
    {
        get => _lasBarcode;
        protected set => SetProperty(ref _lasBarcode, value);
    }

    /// <inheritdoc />
    public bool IsEnabled
    {
        get => _isEnabled;
        protected set => SetProperty(ref _isEnabled, value);
    }

    /// <summary>
    /// The options default is 10000, so a read waits up to 10 seconds.
    /// </summary>
    protected int ReadBarcodeTimeoutMsec => Options.ReadBarcodeTimeoutMsec;

    /// <inheritdoc />
    public override async Task<DeviceOperationResult> Initialize()
    {
        var result = await base.Initialize();
        // A failed base initialization throws instead of coming back as a result, so Enable only
        // runs after a successful base step.
        DeviceOperationException.ThrowIfNotSuccessful(result);
        if (Options.StartEnabled) return await Enable();

        return result;
    }

    /// <inheritdoc />
    public virtual Task<DeviceOperationResult> Enable()
    {
        IsEnabled = true;
        return Task.FromResult(new DeviceOperationResult());
    }

    /// <inheritdoc />
    public virtual Task<DeviceOperationResult> Disable()
    {
        IsEnabled = false;
        return Task.FromResult(new DeviceOperationResult());
    }

    /// <inheritdoc />
    public event ScanCompleteDelegate ScanComplete;

    protected void RaiseScanComplete(BarcodeScanResult result)
    {
        LastBarcode = result.Barcode;
        _logger.Info("Scanned barcode: " + result.Barcode);
        ScanComplete?.Invoke(this, result);
         // The publish runs after the ScanComplete handlers, so a waiting ReadBarcode has already
         // been signalled by this point.
         _publisher.Publish(new BarcodeScannedMessage(InstanceName, result.Barcode));
    }


    /// <inheritdoc />
    public virtual async Task<DeviceOperationResult<string>> ReadBarcode()
    {
        // Saved so that a scanner which was disabled before the read is disabled again afterwards.
        var wasEnabled = IsEnabled;
        var res = await Enable();
        // If enabling fails, the result carries a null barcode, is marked unsuccessful and keeps
        // the message from Enable.
        if (!res.IsSuccessful) return new DeviceOperationResult<string>(null, false, res.Message);

        ScanComplete += OnScanComplete;
        var barcode = string.Empty;
        _readBarcodeEvent = new ManualResetEventSlim(false);

        // This blocks the calling thread until OnScanComplete sets the event or the timeout
        // passes. On timeout the barcode stays an empty string and the result still counts as
        // successful. LastBarcode is valid here because RaiseScanComplete sets it before it fires
        // the event.
        if (_readBarcodeEvent.Wait(TimeSpan.FromMilliseconds(ReadBarcodeTimeoutMsec))) barcode = LastBarcode;

        _readBarcodeEvent = null;
        ScanComplete -= OnScanComplete;
        if (!wasEnabled) await Disable();

        return new DeviceOperationResult<string>(barcode);
    }

    private void OnScanComplete(IBarcodeScanner sender, BarcodeScanResult result)
    {
        _readBarcodeEvent?.Set();
    }
}
