using System.Text.Json.Serialization;

namespace RALDATIA.Led.Wled.WledClientData;

/// <summary>
/// /json/info fragment of the WLED serial response.
/// </summary>
public class WledInfoResponse
{
    /// <summary>
    /// Name, version and LED count are used only for the one-time log line in Check.
    /// </summary>
    public string Name { get; set; }

    [JsonPropertyName("ver")]
    public string Version { get; set; }

    public WledLedsInfo Leds { get; set; }
}

public class WledLedsInfo
{
    public int Count { get; set; }
}

/// <summary>
/// WLED serial response.
/// It can contain a representation of the current device state, information and/or an error message.
/// </summary>
public class WledSerialResponse
{
    public WledInfoResponse Info { get; set; }
}
