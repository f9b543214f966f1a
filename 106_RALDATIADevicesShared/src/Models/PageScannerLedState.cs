/*
 * Immutable LED setting for a page scanner, with a ready-made auto-off value and a short text
 * form.
 */
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Shared.Models;

public sealed record PageScannerLedState(PageScannerLedColor Color, PageScannerLedMode Mode, PageScannerLedArea Area, bool Auto)
{
    public static PageScannerLedState AutoOff { get; } = new PageScannerLedState(PageScannerLedColor.Off, PageScannerLedMode.On, PageScannerLedArea.All, Auto: true);

    public override string ToString()
    {
        // An Off color hides Mode and Area, so AutoOff prints "Off, auto".
        string message = Color == PageScannerLedColor.Off ? "Off" : $"{Color} {Mode} ({Area})";
        return Auto ? message + ", auto" : message;
    }
}
