/*
 * Exposes a WLED controller as an LED device. WledType registers it for MEF, and Wled turns port
 * on/off calls into WLED JSON state requests sent through a transport chosen by
 * Options.ConnectionType. InitializeImplementation creates and opens the transport before base
 * initialization, CheckInt and every LED call go through it, and Release closes it. Port n maps to
 * WLED segment id n-1. The request is sent first, and the base LED method is called only when
 * sending succeeded.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Led.Wled.Transports;
using RALDATIA.Led.Wled.WledClientData;

namespace RALDATIA.Led.Wled;

/// <summary>
/// MEF export that pairs this fixed Guid with the Wled class.
/// </summary>
[Export(typeof(IDeviceType))]
public class WledType : IDeviceType
{
    public Guid Id => new("E06C4688-A87C-4CA4-939C-6EC769F3C9C9");

    public Type Type => typeof(Wled);
}

/// <summary>
/// Emulates startup LEDs of cars by controlling a WLED controller.
/// Suitable for addressable LEDs (WS2812B, SK6812) - each previously defined segment is emulated by a WLED segment.
/// </summary>
public class Wled : LedDevice<Options>
{
    /// <summary>
    /// WLED effect #0 is "Solid" - it displays the segment color as is.
    /// </summary>
    private const int SolidEffect = 0;

    /// <summary>
    /// WLED animations require the transition time to be a multiple of 100 ms.
    /// </summary>
    private int TransitionTime => Math.Max(Options.TransitionMs, 0) / 100;

    /// <inheritdoc />
    public override string ManufacturerName => "WLED";

    /// <inheritdoc />
    public override string ModelName => "ESP32";

    /// <summary>
    /// How many emulator ports are available.
    /// </summary>
    protected override int PortsCount => Options.PortsCount > 0 ? Options.PortsCount : 1;

    /// <summary>
    /// Null before initialization and after Release; CheckInt and SendState then report "Device is
    /// not initialized".
    /// </summary>
    private IWledTransport _transport;

    #region DeviceBase implementation

    /// <inheritdoc />
    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Closes the transport of an earlier initialization so re-initializing does not keep an
        // old connection, such as a serial port, open.
        _transport?.Close();

        _transport = Options.ConnectionType == WledConnectionType.Http
            ? new WledHttpTransport(Options)
            : new WledSerialTransport(Options);

        // A failed open returns before base initialization, leaving this transport assigned but
        // not open.
        var result = await _transport.Open();
        if (!result.IsSuccessful)
        {
            return result;
        }

        return await base.InitializeImplementation();
    }

    /// <inheritdoc />
    protected override Task<DeviceOperationResult> CheckInt()
    {
        return _transport == null
            ? Task.FromResult(new DeviceOperationResult(false, "Device is not initialized"))
            : _transport.Check();
    }

    /// <inheritdoc />
    public override async Task<DeviceOperationResult> Release()
    {
        // Already finalized: returns success without closing anything or calling the base release.
        if (State == DeviceState.Finalized)
        {
            return new DeviceOperationResult(true, "Already finalized.");
        }

        // The connection is closed before the base release runs.
        _transport?.Close();
        _transport = null;

        return await base.Release();
    }

    #endregion

    #region Leds

    /// <inheritdoc />
    public override async Task<DeviceOperationResult> On(int number)
    {
        // On without a color lights the segment white, then passes the call to the base class.
        var res = await SetSegmentOn(number, Color.White);
        if (!res.IsSuccessful)
        {
            return res;
        }

        return await base.On(number);
    }

    /// <inheritdoc />
    protected override async Task<DeviceOperationResult> OnImplementation(int number, Color color)
    {
        var res = await SetSegmentOn(number, color);
        if (!res.IsSuccessful)
        {
            return res;
        }

        return await base.OnImplementation(number, color);
    }

    /// <inheritdoc />
    protected override async Task<DeviceOperationResult> OffImplementation(int number)
    {
        // A port number that CheckPortNumber rejects fails before any request is sent.
        if (!CheckPortNumber(number))
        {
            return new DeviceOperationResult(false, "Invalid port number.");
        }

        var request = new WledStateRequest
        {
            TransitionTime = TransitionTime,
            Segments =
            [
                new WledSegmentRequest
                {
                    // Only the segment id and its off flag are serialized; range, effect and color
                    // are left out of the JSON.
                    Id = number - 1,
                    On = false,
                },
            ],
        };

        var res = await SendState(request);
        if (!res.IsSuccessful)
        {
            return res;
        }

        return await base.OffImplementation(number);
    }

    #endregion

    private Task<DeviceOperationResult> SetSegmentOn(int number, Color color)
    {
        if (!CheckPortNumber(number))
        {
            return Task.FromResult(new DeviceOperationResult(false, "Invalid port number."));
        }

        // The first entry with a matching port number wins; later duplicates are ignored.
        var segment = Options.Segments?.FirstOrDefault(x => x.PortNumber == number);
        int? start = null;
        int? stop = null;
        // A configured range is used only when Stop > Start, e.g. Start 0, Stop 30 covers LEDs
        // 0..29. Otherwise PWM uses the port's own index, and an addressable port sends no range
        // at all.
        if (segment != null && segment.Stop > segment.Start)
        {
            start = segment.Start;
            stop = segment.Stop;
        }
        else if (Options.LedType == WledLedType.Pwm)
        {
            // For PWM by default a port controls 1 segment and can be easily mapped to the WLED device segments.
            start = number - 1;
            // For example, port 3 becomes the range 2..3, one LED at index 2.
            stop = number;
        }

        // TransitionTime uses integer division, e.g. 250 ms becomes 2 (200 ms), and a negative
        // value becomes 0. Master brightness is sent with every turn-on.
        var request = new WledStateRequest
        {
            On = true,
            Brightness = Options.Brightness,
            TransitionTime = TransitionTime,
            Segments =
            [
                new WledSegmentRequest
                {
                    // Ports are 1-based and WLED segment ids 0-based. The color mode is Rgb when
                    // no segment is configured for the port.
                    Id = number - 1,
                    Start = start,
                    Stop = stop,
                    On = true,
                    Effect = SolidEffect,
                    Colors = [ToWledColor(color, segment?.ColorMode ?? WledColorMode.Rgb)],
                },
            ],
        };

        return SendState(request);
    }

    /// <summary>
    /// Only the R, G and B components are used; alpha is ignored.
    /// </summary>
    private static int[] ToWledColor(Color color, WledColorMode colorMode)
    {
        switch (colorMode)
        {
            case WledColorMode.Rgbw:
                // Make better use of the addressable LEDs which have a separate white diode.
                var white = Math.Min(color.R, Math.Min(color.G, color.B));
                // Example: (255, 200, 100) gives a white of 100 and becomes [155, 100, 0, 100].
                return [color.R - white, color.G - white, color.B - white, white];

            case WledColorMode.White:
                // Uses the brightest channel as white, e.g. (255, 200, 100) becomes [0, 0, 0,
                // 255].
                return [0, 0, 0, Math.Max(color.R, Math.Max(color.G, color.B))];

            default:
                // Also reached for any color mode value not handled above.
                return [color.R, color.G, color.B];
        }
    }

    /// <summary>
    /// The same null guard as CheckInt, so LED calls before initialization fail with a result
    /// instead of throwing.
    /// </summary>
    private Task<DeviceOperationResult> SendState(WledStateRequest request)
    {
        return _transport == null
            ? Task.FromResult(new DeviceOperationResult(false, "Device is not initialized"))
            : _transport.SendState(request);
    }
}
