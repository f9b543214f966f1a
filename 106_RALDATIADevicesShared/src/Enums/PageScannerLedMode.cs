namespace RALDATIA.Devices.Shared.Enums;

public enum PageScannerLedMode
{
	On = 0,
	Flashing = 1,
	Pulsing = 2,

	Steady = On
}
