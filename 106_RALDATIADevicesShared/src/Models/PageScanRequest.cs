/*
 * Options for one page scan; each is nullable, so a request may leave any of them unset.
 */
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Shared.Models;

public class PageScanRequest
{
    public bool? Duplex { get; set; }
    public int? Dpi { get; set; }
    public PageScanColorMode? ColorMode { get; set; }
    public PageScanAfterAction? AfterScan { get; set; }
    public int? TimeoutMs { get; set; }
}
