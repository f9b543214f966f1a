using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// The settings of one scan: the request's values, or the options' where the request has none.
/// </summary>
public record PageScanSettings(bool Duplex, int Dpi, PageScanColorMode ColorMode, PageScanAfterAction AfterScan, int ScanTimeoutMs, int JpegQuality);
