namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// The LED bar has a red and a green channel; orange lights both. Flashing and RedFlashing are the
/// names the Custom scanner driver gives the green and the both-channel choices.
/// </summary>
public enum PageScannerLedColor
{
	Off = 0,
	Red = 1,
	Green = 2,
	Orange = 3,

	Flashing = Green,
	RedFlashing = Orange
}
