/*
 * One scanned page: front and back images with their resolution and pixel size.
 */
namespace RALDATIA.Devices.Shared.Models;

public class ScannedPageDto
{
    public string? FrontImage { get; set; }
    public string? BackImage { get; set; }
    public int Dpi { get; set; }
    public int WidthPx { get; set; }
    public int HeightPx { get; set; }
}
