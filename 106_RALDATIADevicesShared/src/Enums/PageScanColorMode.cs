namespace RALDATIA.Devices.Shared.Enums;

public enum PageScanColorMode
{
	Color = 0,
	Gray = 1,
	BlackWhite = 2
}
