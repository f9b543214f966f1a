namespace RALDATIA.Devices.Shared.Enums;

/// <summary>
/// The operation a card dispenser is looked up for.
/// </summary>
public enum CardDispenserAction
{
	Nop = 0,
	GiveOut = 1,
	TakeCardOut = 2,
	TakeCardIn = 3,
	DropCard = 4,
	MoveCardToFront = 5
}
