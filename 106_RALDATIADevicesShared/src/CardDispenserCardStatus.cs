/*
 * Card position reported by a card dispenser, numbered 0 to 4, with alias names that reuse those
 * five values.
 */
using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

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
	Dispensing = 4,

	// Names the drivers and callers use for the same positions.
	Unknown = NotReady,
	/// <summary>
	/// NoCard and NoneInDevice are Ready (1), so they compare equal to it, and ToString on that
	/// value may print any name that shares it.
	/// </summary>
	NoCard = Ready,
	NoneInDevice = Ready,
	InMechanism = ReadingPosition,
	AtInsertPosition = ReadingPosition,
	OnRollerA = ReadingPosition,
	OnRollerB = ReadingPosition,
	OnRollerC = ReadingPosition,
	ReadyToTakeOut = TakeOutPosition,
	WaitingForToRemove = TakeOutPosition,
	Ejected = TakeOutPosition
}
