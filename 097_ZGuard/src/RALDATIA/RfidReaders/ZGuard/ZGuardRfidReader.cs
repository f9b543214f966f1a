/*
 * Turns a ZGuard controller, reached through a converter on a COM port, into an RFID reader that
 * reports card numbers. Initialization checks the native SDK version and initializes the library.
 * It then opens a converter handle and a controller handle, either on the configured port or by
 * trying each serial port in turn. Enable records the controller's current event write index and
 * starts a background polling task. That task reads new entries from the controller's circular
 * event buffer and raises a read result for each unknown-key event. Disable cancels the polling
 * token, and Release waits for the task before closing both handles.
 */
using System.ComponentModel.Composition;
using System.Runtime.InteropServices;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using ZGuard;

namespace RALDATIA.RfidReaders.ZGuard;

/// <summary>
/// The reader type is exported for MEF composition, pairing a fixed Guid with ZGuardReader.
/// </summary>
[Export(typeof(IDeviceType))]
public class ZGuardReaderType : IDeviceType
{
    public Guid Id => Guid.Parse("7E4E79B6-6C10-4172-B4AD-429F90D9C4FC");
    public Type Type => typeof(ZGuardReader);
}

public class ZGuardReader : RfidReader<Options>
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Discovery trace messages are written only while this is true; it becomes false after the
    /// first auto-discovery pass, whether or not that pass succeeds.
    /// </summary>
    private bool _firstInitialization = true;

    public override string ManufacturerName => "ZGuard";

    /// <summary>
    /// ZGuard controller handler
    /// </summary>
    private IntPtr _hCtr;

    /// <summary>
    /// ZGuard converter handler
    /// </summary>
    private IntPtr _hCvt;

    /// <summary>
    /// Last event index in controller's memory
    /// </summary>
    private int _lastEventIndex;

    /// <summary>
    /// Max event index in controller's memory
    /// </summary>
    private int _maxEvents;

    /// <summary>
    /// Reader extending (NETWORK/WIEGAND)
    /// for 26 and 34 Wiegand formats (from the controller's configuration)
    /// </summary>
    private bool _fProximity;

    public override string ModelName { get; } = "Native API";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        var result = await base.InitializeImplementation();
        // Throws when base initialization failed, so only a successful result reaches the check
        // below.
        DeviceOperationException.ThrowIfNotSuccessful(result);

        // When the base reports the device as already set up, SDK setup and port opening are
        // skipped.
        if (result.Message == "Already initialized")
        {
            return result;
        }

        uint version = ZGIntf.ZG_GetVersion();
        // Only an SDK version whose low byte is 3 and whose second byte is 0x23 is accepted. For
        // example, 0x2303 passes and 0x2403 fails.
        if ((version & 0xFF) != 3 || ((version >> 8) & 0xFF) != 0x23)
        {
            return new DeviceOperationResult(false, "Wrong SDK Guard version");
        }

        // Handlers initialization
        _hCvt = IntPtr.Zero;
        // Clearing both handles means that CloseHandlers, called after a failed open, touches only
        // handles opened in this attempt.
        _hCtr = IntPtr.Zero;

        // Initialization
        int ret = ZGIntf.ZG_Initialize(1u);
        // As with the other ZGIntf calls here, a negative return value counts as failure, and its
        // code goes into the message.
        if (ret < 0)
        {
            return new DeviceOperationResult(false, $"ZG_Initialize error ({ret})");
        }

        if (string.IsNullOrEmpty(Options.PortName) ||
            Options.PortName == "Auto")
        {
            // COM port search
            if (_firstInitialization)
            {
                _logger.Trace("COM Port is not defined. Try to discover...");
            }

            var ports = System.IO.Ports.SerialPort.GetPortNames();

            foreach (var port in ports)
            {
                // On failure, TryOpenPort closes and zeroes both handles, so each port is tried
                // from a clean state.
                result = TryOpenPort(port);
                if (result.IsSuccessful)
                {
                    if (_firstInitialization)
                    {
                        _logger.Trace("Device is found on port '" + port + "'");
                    }

                    _firstInitialization = false;
                    return result;
                }
            }

            if (_firstInitialization)
            {
                _logger.Trace("Device is not found");
            }

            _firstInitialization = false;
            // After every port has failed, the failure from the last port tried is returned.
            return result;
        }

        var resultPortType = TryOpenPort(Options.PortName);
        return resultPortType;
    }

    /// <summary>
    /// Opens the converter on the given COM port at 57600, then opens the controller at
    /// Options.Address through it. If either step fails, it closes whatever is open and returns the
    /// SDK error code. On success it stores the event buffer size and the flag that Reading uses.
    /// </summary>
    private DeviceOperationResult TryOpenPort(string comPort)
    {
        var cvtInfo = new ZG_CVT_INFO();
        ZG_CVT_OPEN_PARAMS opParams = new()
                                          {
                                              nPortType = ZPort.ZP_PORT_TYPE.ZP_PORT_COM,
                                              pszName = comPort,
                                              nSpeed = ZG_CVT_SPEED.ZG_SPEED_57600
                                          };

        // _hCvt is passed by ref and receives the converter handle that the controller open below
        // depends on.
        int ret = ZGIntf.ZG_Cvt_Open(ref _hCvt, ref opParams, cvtInfo);
        if (ret < 0)
        {
            // Open error handling
            CloseHandlers();
            return new DeviceOperationResult(false, $"ZG_Cvt_Open error ({ret})");
        }

        // Controller Opening errors
        ZG_CTR_INFO pCtrInfo = new();
        ret = ZGIntf.ZG_Ctr_Open(ref _hCtr, _hCvt, Options.Address, 0, ref pCtrInfo, ZG_CTR_TYPE.ZG_CTR_UNDEF);
        if (ret < 0)
        {
            // Opening error handling
            CloseHandlers();
            return new DeviceOperationResult(false, $"ZG_Ctr_Open error ({ret})");
        }

        // nMaxEvents is the ring size that Reading uses to wrap the event index.
        _maxEvents = pCtrInfo.nMaxEvents;
        // Bit value 2 of nFlags sets _fProximity, which is passed to CardNumToStr when card
        // numbers are formatted.
        _fProximity = (pCtrInfo.nFlags & 2u) != 0;

        return new DeviceOperationResult(true);
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        // The health check only reads the event indexes; on failure GetLastEventIndex has already
        // put the device into the Error state.
        var result = GetLastEventIndex(out _);
        if (!result.IsSuccessful)
        {
            return Task.FromResult(result);
        }

        return Task.FromResult(new DeviceOperationResult(true));
    }

    private CancellationTokenSource _cancellationTokenSource;

    private Task _readingTask;

    public override Task<DeviceOperationResult> Enable()
    {
        if (IsEnabled)
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        // Reading starts from the controller's current write index, so events stored before Enable
        // are not reported.
        var result = GetLastEventIndex(out _lastEventIndex);
        if (!result.IsSuccessful)
        {
            return Task.FromResult(result);
        }

        _cancellationTokenSource = new CancellationTokenSource();

        // The token stops a task that has not started yet, and Reading checks the same token to
        // stop.
        var token = _cancellationTokenSource.Token;
        _readingTask = Task.Factory.StartNew(() => Reading(token), token);

        return base.Enable();
    }

    /// <summary>
    /// Runs until Disable cancels its token. It sleeps 100 ms when reading fails or
    /// nothing is new.
    /// </summary>
    private void Reading(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            var result = GetLastEventIndex(out int writeIndex);
            if (!result.IsSuccessful)
            {
                Thread.Sleep(100);
                continue;
            }

            // Counts the unread entries in the circular buffer. For example, with _maxEvents 100,
            // _lastEventIndex 98 and writeIndex 3, the count is 100 - 98 + 3 = 5.
            int eventCount = writeIndex >= _lastEventIndex
                                 ? writeIndex - _lastEventIndex
                                 : _maxEvents - _lastEventIndex + writeIndex;

            if (eventCount == 0)
            {
                Thread.Sleep(100);
                continue;
            }

            // Events are fetched in batches of at most six.
            ZG_CTR_EVENT[] eventsArray = new ZG_CTR_EVENT[6];
            while (eventCount > 0)
            {
                int evCount = eventCount;
                if (evCount > eventsArray.Length)
                {
                    evCount = eventsArray.Length;
                }

                // On an error the inner loop stops without advancing _lastEventIndex, so the same
                // events are requested again on the next outer pass.
                int ret = ZGIntf.ZG_Ctr_ReadEvents(_hCtr, _lastEventIndex, eventsArray, evCount, null, IntPtr.Zero);
                if (ret < 0)
                {
                    _logger.Error($"ZG_Ctr_ReadEvents error ({ret})");
                    break;
                }

                for (int i = 0; i < evCount; i++)
                {
                    // Only unknown-key events produce a read result; events of any other type just
                    // advance the index.
                    if (eventsArray[i].nType == ZG_CTR_EV_TYPE.ZG_EV_UNKNOWN_KEY)
                    {
                        byte[] nNum = new byte[16];
                        // The event's data is decoded into a 16-byte card number buffer, which is
                        // then formatted as text.
                        ZGIntf.ZG_Ctr_DecodeUnkKeyEvent(_hCtr, eventsArray[i].aData, nNum);
                        RaiseReadComplete(new RfidReadResult(ZGIntf.CardNumToStr(nNum, _fProximity)));
                    }
                }

                eventCount -= evCount;
                _lastEventIndex += evCount;
                // Wraps the index around the ring. Continuing the example, 98 + 5 = 103 and 103 %
                // 100 = 3, which matches writeIndex.
                _lastEventIndex %= _maxEvents;
            }
        }
    }

    public override Task<DeviceOperationResult> Disable()
    {
        // Calling Disable when the reader is not enabled returns success and does nothing else.
        if (!IsEnabled)
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        // Cancelling ends Reading's loop condition.
        _cancellationTokenSource.Cancel();
        // The token Reading holds is already cancelled, so its loop exits at its next check.
        _cancellationTokenSource.Dispose();
        _cancellationTokenSource = null;

        return base.Disable();
    }

    /// <summary>
    /// Returns the controller's write index (nCurIdx) and ignores the read index. On failure, index
    /// is 0, the device is put into the Error state and the error code goes into the message.
    /// </summary>
    private DeviceOperationResult GetLastEventIndex(out int index)
    {
        index = 0;

        int nCurIdx = 0;
        int nReadIdx = 0;

        int ret = ZGIntf.ZG_Ctr_ReadEventIdxs(_hCtr, ref nCurIdx, ref nReadIdx);
        if (ret < 0)
        {
            var errorMessage = $"{nameof(ZGIntf.ZG_Ctr_ReadEventIdxs)} error ({ret})";
            SetState(DeviceState.Error, "Error reading from device", errorMessage);
            return new DeviceOperationResult(false, errorMessage);
        }

        index = nCurIdx;
        return new DeviceOperationResult(true);
    }

    public override async Task<DeviceOperationResult> Release()
    {
        // The polling loop reads through _hCtr, so it is cancelled and awaited before the handles
        // are closed.
        var readingTask = _readingTask;
        await Disable();
        if (readingTask != null)
        {
            // WhenAny finishes when the task ends and does not rethrow the task's exception, so a
            // faulted reading task does not stop the release.
            await Task.WhenAny(readingTask);
        }

        CloseHandlers();

        return await base.Release();
    }

    #region Служебные методы

    /// <summary>
    /// Closes the converter and then the controller if each is set, then zeroes both, so a second
    /// call closes nothing.
    /// </summary>
    private void CloseHandlers()
    {
        if (_hCvt != IntPtr.Zero)
        {
            ZGIntf.ZG_CloseHandle(_hCvt);
        }

        if (_hCtr != IntPtr.Zero)
        {
            ZGIntf.ZG_CloseHandle(_hCtr);
        }

        _hCvt = IntPtr.Zero;
        _hCtr = IntPtr.Zero;
    }


    #endregion
}
