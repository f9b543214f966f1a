namespace RALDATIA.Devices.Common.Models;

/// <summary>
///     A command to license plate recognized
/// </summary>
public class CommandLicensePlateRecognizedDto
{
    /// <summary>
    /// Name under which this command is sent and matched; peers must use the same string.
    /// </summary>
    public const string CommandName = "license-plate-recognized";

    /// <summary>
    ///     License plate number
    /// </summary>
    public string LicensePlate { get; set; }
}
