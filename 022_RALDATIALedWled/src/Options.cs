using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Led.Wled;

/// <summary>
/// Defines how the host connects to the WLED controller.
/// </summary>
public enum WledConnectionType
{
    /// <summary>
    /// Communicate with WLED over the serial port using the JSON API.
    /// </summary>
    Serial,

    /// <summary>
    /// Communicate with WLED over the network using the HTTP JSON API.
    /// </summary>
    Http,
}

/// <summary>
/// How the WLED controller drives the startup LEDs.
/// </summary>
public enum WledLedType
{
    /// <summary>
    /// LEDs are driven through PWM channels of the WLED controller.
    /// </summary>
    Pwm,

    /// <summary>
    /// LEDs are addressable (WS2812B, SK6812 etc.) and are controlled through segments.
    /// </summary>
    Addressable,
}

/// <summary>
/// Defines the WLED segment port.
/// The emulator port number (1..<see cref="Options.PortsCount"/>) is mapped to the WLED segment with the same <see cref="PortNumber"/>.
/// </summary>
public class Segment
{
    /// <summary>
    /// The emulator port number the segment belongs to.
    /// </summary>
    [XmlAttribute]
    public int PortNumber { get; set; } = 1;

    /// <summary>
    /// The index of the first (included) LED of the WLED segment.
    /// For <see cref="WledLedType.Pwm"/> default segments (when <see cref="Stop"/> is not greater than <see cref="Start"/>) the emulator port number is used as the segment range.
    /// </summary>
    [XmlAttribute]
    public int Start { get; set; }

    /// <summary>
    /// The index of the last (excluded) LED of the WLED segment.
    /// For <see cref="WledLedType.Pwm"/> default segments (when <see cref="Stop"/> is not greater than <see cref="Start"/>) the emulator port number is used as the segment range.
    /// </summary>
    [XmlAttribute]
    public int Stop { get; set; }

    /// <summary>
    /// How colors are sent to the segment.
    /// </summary>
    [XmlAttribute]
    public WledColorMode ColorMode { get; set; } = WledColorMode.Rgb;
}

/// <summary>
/// WLED color handling for the segment.
/// </summary>
public enum WledColorMode
{
    /// <summary>
    /// Send RGB colors.
    /// </summary>
    Rgb,

    /// <summary>
    /// Send RGBW colors with the brightest common part moved to the white channel.
    /// </summary>
    Rgbw,

    /// <summary>
    /// Drive white channel only.
    /// </summary>
    White,
}

/// <summary>
/// WLED options.
/// </summary>
public class Options : LedOptions
{
    /// <summary>
    /// How the host connects to WLED.
    /// </summary>
    [XmlAttribute]
    public WledConnectionType ConnectionType { get; set; } = WledConnectionType.Serial;

    #region Serial

    /// <summary>
    /// Serial port name of the WLED controller.
    /// </summary>
    [XmlAttribute]
    public string PortName { get; set; }

    /// <summary>
    /// Mask of the serial port caption used to find the WLED controller.
    /// </summary>
    [XmlAttribute]
    public string PortCaptionMask { get; set; }

    /// <summary>
    /// Serial port baud rate used for serial communication with WLED.
    /// </summary>
    [XmlAttribute]
    public int BaudRate { get; set; } = 115200;

    #endregion

    #region Http

    /// <summary>
    /// IP address (or host name) of the WLED controller.
    /// </summary>
    [XmlAttribute]
    public string IpAddress { get; set; }

    #endregion

    /// <summary>
    /// How many WLED segments are used by the emulator.
    /// </summary>
    [XmlAttribute]
    public int PortsCount { get; set; } = 3;

    /// <summary>
    /// Common brightness of the WLED segments (0..255).
    /// </summary>
    [XmlAttribute]
    public byte Brightness { get; set; } = 255;

    /// <summary>
    /// Transition time in milliseconds used for animated switching of WLED segments (0 disables transitions).
    /// Each WLED transition unit is 100 ms.
    /// </summary>
    [XmlAttribute]
    public int TransitionMs { get; set; }

    /// <summary>
    /// How WLED startup LEDs are operated.
    /// </summary>
    [XmlAttribute]
    public WledLedType LedType { get; set; } = WledLedType.Pwm;

    /// <summary>
    /// Log sent and received WLED data to the debug output.
    /// </summary>
    [XmlAttribute]
    public bool DebugOutput { get; set; }

    /// <summary>
    /// The WLED segments to be used for emulator ports.
    /// </summary>
    [XmlArray("Segments")]
    [XmlArrayItem("Segment")]
    public Segment[] Segments { get; set; }
}
