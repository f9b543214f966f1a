namespace RALDATIA.Devices.Shared.Enums;

public enum PageScannerLedArea
{
	All = 0,
	Front = 1,
	Back = 2,

	Both = All
}
