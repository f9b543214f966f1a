using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

/// <summary>
/// Where a card is in the dispenser; values are fixed numbers.
/// </summary>
public enum CardDispenserCardStatus
{
	[EnumDescription("Not ready")]
	NotReady = 0,

	[EnumDescription("Ready")]
	Ready = 1,

	[EnumDescription("ReadingPosition")]
	ReadingPosition = 2,

	[EnumDescription("TakeOutPosition")]
	TakeOutPosition = 3,

	[EnumDescription("Dispensing")]
	Dispensing = 4
}
