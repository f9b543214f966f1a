/*
 * Immutable record of five paper and cover flags, compared by value, with optional details
 * defaulting to null.
 */
namespace RALDATIA.PageScanners.Custom.Generic;

internal sealed record ScannerStatus(
    bool PaperAtInput,
    bool PaperInside,
    bool PaperJam,
    bool CoverOpen,
    bool DoubleSheet,
    string? Details = null
);
