/*
 * Emulates a barcode scanner whose Options hold a configured code and an automatic read delay. The
 * Read command raises a scan result with the current ReadCode, and editing ReadCode also writes
 * the new value back to Options.Value. When Enable is called with a nonzero delay, a thread-pool
 * loop raises a scan of Options.Value every ReadDelayMs until Disable or Release cancels its token
 * source. Initialize copies Options.Value into ReadCode, so the command starts with the configured
 * code.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;

using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.UI.Common;

using NLog;

using PubSub;

namespace RALDATIA.BarcodeScanner.Emulator;

public class Options : BarcodeScannerOptions
{
    /// <summary>
    /// Value
    /// </summary>
    [XmlAttribute]
    public string Value { get; set; }

    /// <summary>
    /// Read Delay
    /// </summary>
    [XmlAttribute]
    public int ReadDelayMs { get; set; }
}

public class BarcodeScannerEmulator : BarcodeScanner<Options>, IBarcodeScannerEmulator
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private string _readCode;

    private CancellationTokenSource _cancellationTokenSource;

    public override string ManufacturerName => "Emulator";

    public override string ModelName => "Barcode";

    public string ReadCode
    {
        get => _readCode;
        // Besides updating the field, the setter copies the value into Options.Value, so the
        // automatic loop scans the edited code from then on.
        set => SetProperty(ref _readCode, value, () => Options.Value = value);
    }

    public ICommand Read { get; }

    [ImportingConstructor]
    public BarcodeScannerEmulator(
        IPublisher publisher)
        : base(publisher)
    {
        Read = new DelegateCommand(OnRead);
    }

    public override Task<DeviceOperationResult> Initialize()
    {
        // Writes the field directly, bypassing the setter and its write back to Options.
        _readCode = Options.Value;

        return base.Initialize();
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        // Always reports success because there is no hardware to check.
        return Task.FromResult(new DeviceOperationResult(true, null, null, DeviceOperationFailReason.None));
    }

    //----------------------------------------------------------------------------------------
    // Scanning in an asynchronous thread

    private void AbortThread()
    {
        // Cancelling first wakes the loop's pending delay so it exits. Nulling the field
        // afterwards lets a later Enable start a fresh loop.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = null;
    }

    private async Task ReadThread(object state)
    {
        var cancellationToken = (CancellationToken)state;

        while (true)
        {
            try
            {
                // If cancellation happens during the wait, this throws TaskCanceledException,
                // which ends the loop below.
                await Task.Delay(Options.ReadDelayMs, cancellationToken);

                RaiseScanComplete(new BarcodeScanResult(Options.Value, true));

                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }
            catch (TaskCanceledException)
            {
                break;
            }
        }
    }


    public override Task<DeviceOperationResult> Enable()
    {
        // A zero delay turns off automatic reading, so only the Read command produces scans.
        if (Options.ReadDelayMs == 0)
        {
            _logger.Info("ReadDelayMs is equal 0. Auto read is not enabled.");

            return base.Enable();
        }

        // While a loop is already running, repeated Enable calls start no second loop.
        if (_cancellationTokenSource == null)
        {
            _cancellationTokenSource = new CancellationTokenSource();

            ThreadPool.QueueUserWorkItem(
                async (_) =>
                    {
                        // Nothing awaits this work item, so loop exceptions are logged here
                        // instead of being lost.
                        try
                        {
                            await ReadThread(_cancellationTokenSource.Token);
                        }
                        catch (Exception e)
                        {
                            _logger.Error(e, "Exception in a read thread.");
                        }
                    });
        }

        return base.Enable();
    }

    public override Task<DeviceOperationResult> Release()
    {
        AbortThread();

        return base.Release();
    }

    public override Task<DeviceOperationResult> Disable()
    {
        AbortThread();

        return base.Disable();
    }

    private void OnRead()
    {
        _logger.Info("Read code: {0}", ReadCode);

        RaiseScanComplete(new BarcodeScanResult(ReadCode, true));
    }
}
