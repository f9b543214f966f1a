namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// What happens to the sheet once it is scanned.
/// </summary>
public enum PageScanAfterAction
{
	None = 0,
	Eject = 1,
	Retract = 2
}
