using System.Text.Json.Serialization;

namespace RALDATIA.Led.Wled.WledClientData;

/// <summary>
/// Request of the WLED /json/state POST request.
/// </summary>
public class WledStateRequest
{
    /// <summary>
    /// Every property that is null is left out of the JSON, so only the fields that are set change
    /// on the controller.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? On { get; set; }

    /// <summary>
    /// Brightness of the master bus: 0-255.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonPropertyName("bri")]
    public byte? Brightness { get; set; }

    /// <summary>
    /// Transition time in units of 100ms (applies to the next change).
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonPropertyName("tt")]
    public int? TransitionTime { get; set; }

    /// <summary>
    /// Each entry addresses a segment by its Id; the other segments are not sent.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonPropertyName("seg")]
    public WledSegmentRequest[] Segments { get; set; }
}

/// <summary>
/// Nullable members are omitted when null, so the controller keeps their current values. Id is
/// always sent.
/// </summary>
public class WledSegmentRequest
{
    /// <summary>
    /// Segment ID.
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// LED index of the first (included) LED of the segment.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Start { get; set; }

    /// <summary>
    /// LED index of the last (excluded) LED of the segment.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Stop { get; set; }

    /// <summary>
    /// Whether the segment is on (1) or off (0).
    /// Applies color to turned on segments.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? On { get; set; }

    /// <summary>
    /// Effect ID.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonPropertyName("fx")]
    public int? Effect { get; set; }

    /// <summary>
    /// Array containing up to 3 colors (primary, secondary, tertiary), e.g. [[255,0,0],[0,255,0],[0,0,255]] is red, green, blue.
    /// Each color is an array containing 3 or 4 elements [red, green, blue, white].
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    [JsonPropertyName("col")]
    public int[][] Colors { get; set; }
}
