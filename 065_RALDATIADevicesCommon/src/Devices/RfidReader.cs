/*
 * Base class for RFID readers that publishes each code through ReadComplete while the reader is
 * enabled. It also offers a Read call that waits for the next code. Read runs one caller at a time
 * under a semaphore and enables the reader. It then subscribes a handler that signals a reset
 * event and waits up to a timeout, and afterwards restores the earlier enabled state. Derived
 * classes report tags by calling RaiseReadComplete.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.Devices.Common.Devices;

public abstract class RfidReader<T> : DeviceBase<T>, IRfidReader where T : RfidReaderOptions, new()
{
    private readonly SemaphoreSlim _readLock = AsyncLock.CreateLockObject();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private ManualResetEventSlim _readBarcodeEvent;
    private string _lastCode;
    private DateTime _lastCodeReadDateTime;
    private bool _isEnabled;

    public string LastCode
    {
        get => _lastCode;
        protected set
        {
            SetProperty(ref _lastCode, value);
            // The timestamp changes on every assignment, including when Read clears the code to
            // empty.
            SetProperty(ref _lastCodeReadDateTime, DateTime.UtcNow, nameof(LastCodeReadDateTime));
        }
    }

    public DateTime LastCodeReadDateTime => _lastCodeReadDateTime;

    public bool IsEnabled
    {
        get => _isEnabled;
        protected set => SetProperty(ref _isEnabled, value);
    }

    protected virtual int ReadTimeoutMsec => Options.ReadTimeoutMsec;

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.RfidReader;

    public override async Task<DeviceOperationResult> Initialize()
    {
        DeviceOperationResult result = await base.Initialize();
        // Throws on a failed base initialization, so Enable is never attempted on a device that
        // did not initialize.
        DeviceOperationException.ThrowIfNotSuccessful(result);
        if (Options.StartEnabled)
        {
            return await Enable();
        }

        return result;
    }

    public virtual Task<DeviceOperationResult> Enable()
    {
        IsEnabled = true;
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public virtual Task<DeviceOperationResult> Disable()
    {
        IsEnabled = false;
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public event ReadCompleteDelegate ReadComplete;

    protected void RaiseReadComplete(RfidReadResult result)
    {
        // Codes arriving while disabled are dropped: LastCode keeps its value and no event is
        // raised.
        if (IsEnabled)
        {
            LastCode = result.Code;
            _logger.Trace("Set last code: " + LastCode);
            ReadComplete?.Invoke(this, result);
        }
    }
    

    public virtual async Task<DeviceOperationResult<string>> Read(int timeoutMSec = -1, CancellationToken cancellationToken = default)
    {
        // Signals any Read already waiting so that it returns at once instead of holding the lock
        // until its timeout. That earlier call then returns whatever LastCode holds, usually
        // empty.
        CancelReading();
        return await AsyncLock.Lock(_readLock, async () =>
        {
            await Task.Yield();
            // Cleared so that a code read before this call is never returned as its result.
            LastCode = string.Empty;
            bool isEnabled = IsEnabled;
            DeviceOperationResult enableResult = await Enable();
            if (!enableResult.IsSuccessful)
            {
                return new DeviceOperationResult<string>(null, false, enableResult.Message);
            }

            ReadComplete += OnScanComplete;
            string code = string.Empty;
            _readBarcodeEvent = new ManualResetEventSlim(false);
            _logger.Trace("Wait for code");
            try
            {
                // A timeoutMSec of zero or less falls back to ReadTimeoutMsec. On timeout the call
                // still returns a successful result with an empty code. Cancellation throws out of
                // Wait, but the finally block still unsubscribes.
                if (
                    _readBarcodeEvent.Wait(TimeSpan.FromMilliseconds(timeoutMSec > 0 ? timeoutMSec : ReadTimeoutMsec), cancellationToken)
                )
                {
                    // RaiseReadComplete sets LastCode before invoking the event, so the code is in
                    // place when the wait ends.
                    code = LastCode;
                    _logger.Trace("Result read: " + code);
                }
            }
            finally
            {
                _logger.Trace("Wait for code done");
                _readBarcodeEvent = null;
                ReadComplete -= OnScanComplete;

                // Disables only if the reader was disabled before this call, leaving a reader that
                // was already enabled as it was.
                if (!isEnabled)
                {
                    await Disable();
                }
            }

            return new DeviceOperationResult<string>(code);
        });
    }
    

    private void OnScanComplete(IRfidReader sender, RfidReadResult result)
    {
        _logger.Trace("OnScanComplete: " + result.Code);
        _readBarcodeEvent?.Set();
    }

    public void CancelReading()
    {
        _readBarcodeEvent?.Set();
    }
}

[XmlRoot(ElementName = "Options")]
public class RfidReaderOptions
{
    [XmlAttribute]
    public bool StartEnabled { get; set; }
    [XmlAttribute]
    public int ReadTimeoutMsec { get; set; } = 10_000;
}
