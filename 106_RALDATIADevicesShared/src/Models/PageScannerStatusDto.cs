/*
 * Page scanner status as plain strings and flags, with the LED fields mirroring the color, mode,
 * area and auto values of PageScannerLedState.
 */
namespace RALDATIA.Devices.Shared.Models;

public class PageScannerStatusDto
{
    public string? State { get; set; }
    public string? StateMessage { get; set; }
    public bool PaperPresent { get; set; }
    public string? LedColor { get; set; }
    public string? LedMode { get; set; }
    public string? LedArea { get; set; }
    public bool LedAuto { get; set; }
}
