namespace RALDATIA.Devices.Common.Models;

/// <summary>
///     Result of a scanned code
/// </summary>
public class CommandCodeScannedResultDto
{
    /// <summary>
    ///     HTML snippet to render
    /// </summary>
    public string Template { get; set; }

    /// <summary>
    ///     Title of action triggered by code
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    ///     Text of action triggered by code
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    ///     Icon classes of action triggered by message
    /// </summary>
    public string Icon { get; set; }
}
