namespace RALDATIA.Devices.Common.Models;

/// <summary>
///     A command reporting a scanned code
/// </summary>
public class CommandCodeScannedDto
{
    /// <summary>
    /// Name under which this command is sent and matched; changing it breaks peers that use the
    /// same string.
    /// </summary>
    public const string CommandName = "code-scanned";

    /// <summary>
    ///     QR code value
    /// </summary>
    public string Code { get; set; }
}
