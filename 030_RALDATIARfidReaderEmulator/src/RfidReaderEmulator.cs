/*
 * Emulates an RFID reader that reports the code held in Options.Value, either on demand through
 * ReadCommand or repeatedly from a background loop. Enable starts the loop only when ReadDelayMs
 * is nonzero and no loop is running. Disable and Release cancel it through the shared
 * CancellationTokenSource.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.RfidReader.Emulator;

public class RfidReaderEmulator : RfidReader<Options>, IRfidReaderEmulator
{
    public override string ManufacturerName => "Emulator";
    public override string ModelName => "RfidReader";

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private string _readCode;
    private CancellationTokenSource _cancellationTokenSource;
    
    public string ReadCode 
    {
        get => _readCode;
        // The callback copies the value into Options.Value, which is the code that reads report.
        set => SetProperty(ref _readCode, value, () => Options.Value = value);
    }

    public ICommand ReadCommand { get; }

    public RfidReaderEmulator()
    {
        ReadCommand = new DelegateCommand(OnRead);
    }

    public override Task<DeviceOperationResult> Initialize()
    {
        // Loads the saved code into the backing field directly, without going through the property
        // setter.
        _readCode = Options.Value;
        return base.Initialize();
    }

    protected override Task<DeviceOperationResult> CheckInt() => Task.FromResult(new DeviceOperationResult(true));

    /// <summary>
    /// Cancels and then drops the source, so a later Enable sees null and can start a fresh loop.
    /// </summary>
    private void AbortThread()
    {
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = null;
    }

    private async Task ReadThread(object state)
    {
        CancellationToken cancellationToken = (CancellationToken)state;
        while (true)
        {
            try
            {
                // Each cycle waits ReadDelayMs and then raises a read, so 500 gives one result
                // about every half second. A cancel during the wait throws TaskCanceledException,
                // which ends the loop.
                await Task.Delay(Options.ReadDelayMs, cancellationToken);
                RaiseReadComplete(new RfidReadResult(Options.Value, true, null));
                // This is checked after raising, so a cancel that arrives after the delay still
                // ends the loop on this pass.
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
        if (Options.ReadDelayMs == 0)
        {
            _logger.Info("ReadDelayMs is equal 0. Auto read is not enabled.");
        }
        else
        {
            // Prevents a second Enable from starting another loop while one is running.
            if (_cancellationTokenSource == null)
            {
                _cancellationTokenSource = new CancellationTokenSource();
                ThreadPool.QueueUserWorkItem(async _ =>
                {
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
    
    public void SetCode(string code)
    {
        Options.Value = code;
    }
    
    private void OnRead()
    {
        _logger.Info("Read code: {0}", ReadCode);
        // Raises one read with the current Options.Value, separate from the auto-read loop.
        RaiseReadComplete(new RfidReadResult(Options.Value, true, null));
    }
}
