/*
 * Drives one USB page scanner through the Chameleon wrapper library. Open initialises the shared
 * library, searches USB devices, connects the first one or the one whose serial matches the
 * options, and caches its capabilities. Scan, GetStatus, Eject, Retract and SetLed all go through
 * GetDevice, so they fail with a communication error before Open succeeds and after Close. Scan
 * limits the caller's settings to what the cached capabilities allow and returns the JPEG buffers
 * of the sides that came back. A static counter under a lock lets several instances share one
 * library initialisation, and the last Close deinitialises it.
 */
using Custom.ChameleonCSharpWrapperE;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.PageScanners.Custom.Generic;

/// <summary>
/// Back is set only for a duplex scan that produced two frames; Width and Height always describe
/// Front.
/// </summary>
internal sealed record ScannedImages(byte[] Front, byte[]? Back, int Width, int Height);

/// <summary>
/// Thin adapter over the CuChameleon C# wrapper. Handles the process-wide library lifetime
/// (init once, deinit with the last instance).
/// </summary>
internal sealed class ChameleonScanner : IDisposable
{
    /// <summary>
    /// Both values are passed straight to GetAvailableDevices in Open.
    /// </summary>
    private const uint MaxDevices = 5;
    private const uint SearchTimeSpan = 10;

    /// <summary>
    /// Guards _libraryUsers so that the count and the init or deinit calls change together across
    /// all instances in the process.
    /// </summary>
    private static readonly Lock LibraryLock = new();
    /// <summary>
    /// Counts instances currently holding the library: it is initialised on the change from 0 to 1
    /// and deinitialised on the change from 1 to 0.
    /// </summary>
    private static int _libraryUsers;

    private readonly Options _options;
    private ChameleonDevice? _device;
    /// <summary>
    /// Read once in Open. Scan and SetLed dereference it with ! because GetDevice has already
    /// thrown by then if no device is open.
    /// </summary>
    private ScannerCapabilities? _capabilities;
    /// <summary>
    /// Stops an instance from counting itself twice when Open is repeated, and lets Close release
    /// only what was acquired.
    /// </summary>
    private bool _libraryAcquired;

    public ChameleonScanner(Options options) => _options = options;

    public string? LibraryVersion { get; private set; }
    public string? DeviceInfo { get; private set; }
    public bool IsOpen => _device?.IsConnected == true;

    public void Open()
    {
        // If the search or connect below throws, the library stays acquired until Close or
        // Dispose.
        AcquireLibrary();

        // A null result is handled like an empty list.
        var devices = Chameleon.GetAvailableDevices(eCommunicationPort.CC_COMM_PORT_USB, SearchTimeSpan, MaxDevices)
                      ?? Array.Empty<ChameleonDevice>();
        if (devices.Length == 0)
        {
            throw new InvalidOperationException("No Custom scanner found.");
        }

        // Without a configured serial, the first device found is connected; with one, each device
        // is connected in turn so its serial can be read.
        var device = string.IsNullOrWhiteSpace(_options.SerialNumber)
            ? Connect(devices[0])
            : ConnectBySerialNumber(devices, _options.SerialNumber.Trim());

        _device = device;
        _capabilities = device.GetScanCapabilities();
        // Each query goes through TryGet, so a failing one shows as "unavailable (code)" instead
        // of aborting Open; the capabilities dump is folded onto one line.
        DeviceInfo = $"{device.ScannerDeviceData.DeviceModel}, serial number: {TryGet(device.GetSerialNumber)}, " +
                     $"USB: {device.ScannerDeviceData.SerialNumber}, firmware: {TryGet(device.GetFirmwareRelease)}, " +
                     $"hardware: {TryGet(device.GetHardwareRelease)}, capabilities: {_capabilities.ToString()!.Trim().ReplaceLineEndings(", ")}";
    }

    public ScannerStatus GetStatus()
    {
        var status = GetDevice().GetStatus();
        // Related flags are merged: either entry sensor means a sheet is at the input, loaded or
        // at exit means a sheet is inside, and either cover means open. The last argument is the
        // raw status flattened to one line.
        return new ScannerStatus(
            status.TicketOnEnterCenter || status.TicketOnEnterA4,
            status.TicketLoaded || status.TicketOnExit,
            status.PaperJam,
            status.ScannerCoverOpen || status.ExternalCoverOpen,
            status.DoubleSheet,
            status.ToString().Trim().ReplaceLineEndings("; "));
    }

    public ScannedImages Scan(PageScanSettings settings)
    {
        var device = GetDevice();

        // Duplex is requested only when the scanner really has two sensors; otherwise fall back to simplex.
        var scanBothSides = settings.Duplex && _capabilities!.CisUp && _capabilities.CisDown;

        // Without duplex, the front is scanned if the upper sensor exists, otherwise the back.
        // Quality is clamped, so 0 becomes 1 and 150 becomes 100. Hardware deskew, double-sheet
        // detection and held-back detection are sent only when the capabilities report support.
        var parameters = new ScanParameters(
            scanBothSides
                ? ScanSide.EScanSide_Both
                : (_capabilities!.CisUp ? ScanSide.EScanSide_FrontSide : ScanSide.EScanSide_BackSide),
            ToResolution(settings.Dpi),
            ToColorDepth(settings.ColorMode),
            ImageFileFormat.EImageFileFormat_Jpeg,
            (uint)Math.Clamp(settings.JpegQuality, 1, 100),
            _options.CropDeskew,
            _options.HardwareDeskew && _capabilities.HardwareDeskewingSupported,
            ToFormStanding(settings.AfterScan),
            _capabilities.DoubleSheetSensor ? _options.DoubleSheetDetection : DoubleSheetDetectOpt.EDoubleSheetDetectOpt_None,
            _capabilities.PaperHeldBackCap ? PaperHeldBackDetectionOpt.EPaperHeldBackDetectionOpt_Ult2 : PaperHeldBackDetectionOpt.EPaperHeldBackDetectionOpt_None,
            DocumentTrailingEdgeDetectOpt: 0,
            JpegLongQuality: true,
            Contrast: 0,
            ColorNoiseReduction: false,
            DestinationLocationIsLocalFolder: false,
            Saturation: 0);

        device.StartScanner(parameters);

        var images = device.GetLastScannerImages();
        // Keeps only sides with a non-empty buffer, in order A then B, so frames[0] is side A when
        // present and side B otherwise.
        var frames = new[] { images.SideA, images.SideB }
            .Where(s => s is not null && s.BufferSize > 0 && s.ImageBuffer is not null)
            .ToArray();
        // A scan that yields no usable side is reported as the library's no-images error.
        if (frames.Length == 0)
        {
            throw new ChameleonException(eCuErrorCodes.CU_ERROR_CODE_NO_IMAGES);
        }

        var front = frames[0];
        // A second frame becomes the back image only when both sides were requested.
        var back = scanBothSides && frames.Length > 1 ? frames[1] : null;
        return new ScannedImages(front.ImageBuffer!, back?.ImageBuffer, (int)front.ImageWidth, (int)front.ImageHeight);
    }

    /// <summary>
    /// Like Retract, this goes through GetDevice and so throws when no device is open.
    /// </summary>
    public void Eject() => GetDevice().MoveForm(FormMovement.EFormMovement_MoveFormOut);

    public void Retract() => GetDevice().MoveForm(FormMovement.EFormMovement_PulledInForm);

    public void SetLed(PageScannerLedColor color, PageScannerLedMode mode, PageScannerLedArea area)
    {
        var device = GetDevice();

        if (!_capabilities!.LedBarPresent)
        {
            throw new NotSupportedException("The scanner has no led bar.");
        }

        // Area selects one side of the left and right bar channels; any value other than Back or
        // Front means both sides.
        var left = area switch
        {
            PageScannerLedArea.Back => eLedBarChannel.LEDBAR_CHANNEL_LEFTBACK,
            PageScannerLedArea.Front => eLedBarChannel.LEDBAR_CHANNEL_LEFTFRONT,
            _ => eLedBarChannel.LEDBAR_CHANNEL_LEFTBOTH,
        };
        var right = area switch
        {
            PageScannerLedArea.Back => eLedBarChannel.LEDBAR_CHANNEL_RIGHTBACK,
            PageScannerLedArea.Front => eLedBarChannel.LEDBAR_CHANNEL_RIGHTFRONT,
            _ => eLedBarChannel.LEDBAR_CHANNEL_RIGHTBOTH,
        };

        // Red maps to the left channel, Flashing to the right, RedFlashing to both, and any other
        // value, Off included, to all channels.
        var channels = color switch
        {
            PageScannerLedColor.Red => left,
            PageScannerLedColor.Flashing => right,
            PageScannerLedColor.RedFlashing => left | right,
            _ => eLedBarChannel.LEDBAR_CHANNEL_ALL,
        };

        // Off sends the default light value, while other colours take the mode; an unrecognised
        // mode means steady on.
        var light = color == PageScannerLedColor.Off
            ? default(eLedBarLight)
            : mode switch
            {
                PageScannerLedMode.Flashing => eLedBarLight.LEDBAR_LIGHT_FLASHING,
                PageScannerLedMode.Pulsing => eLedBarLight.LEDBAR_LIGHT_PULSING,
                _ => eLedBarLight.LEDBAR_LIGHT_ON,
            };

        device.SetLedBar(new LedBarSetting(channels, light, true, 0, 0, 0));
    }

    public void Close()
    {
        // The finally block clears the fields and returns the library share even if Disconnect
        // throws.
        try
        {
            if (_device?.IsConnected == true)
            {
                _device.Disconnect();
            }
        }
        finally
        {
            _device = null;
            _capabilities = null;
            ReleaseLibrary();
        }
    }

    /// <summary>
    /// Repeated calls do nothing further: the device is already null and _libraryAcquired is
    /// already false.
    /// </summary>
    public void Dispose() => Close();

    private static ChameleonDevice Connect(ChameleonDevice device)
    {
        device.Connect();
        return device;
    }

    /// <summary>
    /// Devices are tried in search order, and each non-match is disconnected before the next. Its
    /// serial is kept for the error message. Comparison ignores case, so "ab12" matches a device
    /// reporting "AB12", and an unreadable serial contributes its "unavailable (...)" text.
    /// </summary>
    private static ChameleonDevice ConnectBySerialNumber(ChameleonDevice[] devices, string serialNumber)
    {
        var matched = new List<string?>();
        foreach (var device in devices)
        {
            device.Connect();
            var deviceSerial = TryGet(device.GetSerialNumber);
            if (string.Equals(deviceSerial, serialNumber, StringComparison.OrdinalIgnoreCase))
            {
                return device;
            }

            matched.Add(deviceSerial);
            device.Disconnect();
        }

        throw new InvalidOperationException(
            $"Custom scanner with serial number '{serialNumber}' not found. Found: [{string.Join(", ", matched)}].");
    }

    /// <summary>
    /// Calls made before Open or after Close all fail with the same communication-failed error.
    /// </summary>
    private ChameleonDevice GetDevice() =>
        _device ?? throw new ChameleonException(eCuErrorCodes.CU_ERROR_CODE_COMMUNICATION_FAILED);

    /// <summary>Initializes the library (first open in the app lifetime) and registers this instance as its user.</summary>
    private void AcquireLibrary()
    {
        if (_libraryAcquired)
        {
            return;
        }

        lock (LibraryLock)
        {
            if (_libraryUsers == 0)
            {
                InitLibrary();
            }

            _libraryUsers++;
            _libraryAcquired = true;
        }

        LibraryVersion = TryGet(Chameleon.GetLibraryRelease);
    }

    /// <summary>Deinits the library once the last instance closed.</summary>
    private void ReleaseLibrary()
    {
        // An instance that never acquired the library must not decrement the shared count.
        if (!_libraryAcquired)
        {
            return;
        }

        lock (LibraryLock)
        {
            _libraryAcquired = false;
            _libraryUsers--;
            if (_libraryUsers == 0)
            {
                Chameleon.DeInitLibrary();
            }
        }
    }

    private void InitLibrary()
    {
        // The library device scan task feature is always added to the default features.
        var features = ChameleonFeatures.GetFeatures()
            .AddFeatures(eChameleonFeatures.CHAMELEONAPI_FEATURES_USE_LIBRARY_DEVICE_SCAN_TASK);

        var workingParams = WorkingParams.GetWorkingParams();

        // The log folder is passed to InitLibrary even when logging is off, but it is created only
        // for a non-default verbosity.
        var libraryLogPath = Path.Combine(AppContext.BaseDirectory, "Logs", "CuChameleonAPI");
        if (_options.LibraryLogVerbosity != default)
        {
            Directory.CreateDirectory(libraryLogPath);
            // A non-default verbosity also turns on the two bitmap debug working parameters.
            workingParams.AddFeatures(eCuWorkingParameter.CU_WRKPRM_LOG_BITMAP_DEBUG_DEV);
            workingParams.AddFeatures(eCuWorkingParameter.CU_WRKPRM_LOG_BITMAP_CHAMELEONAPI);
        }

        Chameleon.InitLibrary(features, _options.LibraryLogVerbosity, libraryLogPath, workingParams);
    }

    /// <summary>
    /// Any action other than Eject or Retract leaves the sheet in place after the scan.
    /// </summary>
    private static FormStanding ToFormStanding(PageScanAfterAction afterScan) => afterScan switch
    {
        PageScanAfterAction.Eject => FormStanding.EFormStanding_EjectAfterScanCmd,
        PageScanAfterAction.Retract => FormStanding.EFormStanding_RetractAfterScanCmd,
        _ => FormStanding.EFormStanding_NoFormMovementAfterScanCmd,
    };

    /// <summary>
    /// Only 200, 300 and 600 dpi are accepted; any other value throws before the scanner is
    /// started.
    /// </summary>
    private static ImageResolution ToResolution(int dpi) => dpi switch
    {
        200 => ImageResolution.EImageResolution_200DPI,
        300 => ImageResolution.EImageResolution_300DPI,
        600 => ImageResolution.EImageResolution_600DPI,
        _ => throw new ArgumentOutOfRangeException(nameof(dpi), dpi, "Not supported resolution."),
    };

    /// <summary>
    /// Any mode other than black-white or gray falls through to 24-bit colour.
    /// </summary>
    private static ImageColorDepthType ToColorDepth(PageScanColorMode colorMode) => colorMode switch
    {
        PageScanColorMode.BlackWhite => ImageColorDepthType.EImageColorDepth_BlackWhite,
        PageScanColorMode.Gray => ImageColorDepthType.EImageColorDepth_GrayscaleScan,
        _ => ImageColorDepthType.EImageColorDepth_24BitsColor,
    };

    private static string? TryGet(Func<string?> getter)
    {
        try
        {
            // Strips NUL and space characters from both ends; a null result stays null.
            return getter()?.Trim('\0', ' ');
        }
        catch (ChameleonException ex)
        {
            // Only ChameleonException is caught; other exceptions propagate to the caller.
            return $"unavailable ({ex.ErrorCode})";
        }
    }
}
