/*
 * Overall card dispenser condition, values 0 to 14, each with a display text from EnumDescription,
 * followed by alias names that reuse those values for the statuses drivers report.
 */
using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

public enum CardDispenserStatus
{
	[EnumDescription("Unknown")]
	Unknown = 0,

	[EnumDescription("OK")]
	Ok = 1,

	[EnumDescription("Fail")]
	Fail = 2,

	[EnumDescription("Jammed")]
	Jammed = 3,

	[EnumDescription("Recycle bin is full")]
	RecycleBinFull = 4,

	[EnumDescription("Hopper is empty")]
	HopperEmpty = 5,

	[EnumDescription("Hopper is almost empty")]
	HopperAlmostEmpty = 6,

	[EnumDescription("Warning: cleaning is recommended")]
	WarningCleaningRequired = 7,

	[EnumDescription("Error: cleaning is required")]
	ErrorCleaningRequired = 8,

	[EnumDescription("Not connected")]
	NotConnected = 9,

	[EnumDescription("Busy")]
	Busy = 10,

	[EnumDescription("Broken card")]
	BrokenCard = 11,

	[EnumDescription("Card in presenter")]
	CardTakenPresenter = 12,

	[EnumDescription("Card in escrow")]
	CardTakenEscrow = 13,

	[EnumDescription("Card in guaranty position")]
	CardInGuaranty = 14,

	// Names the drivers and callers use for the same statuses.
	OK = Ok,
	/// <summary>
	/// Aliases add no new values: IdleSoftCheck is 1 and compares equal to Ok, while HardwareError,
	/// DispenserError and CardPositionError are all 2, so code cannot tell them apart and a switch
	/// can hold only one case label per value.
	/// </summary>
	IdleSoftCheck = Ok,
	HardwareError = Fail,
	DispenserError = Fail,
	CardPositionError = Fail,
	CardDispenserJamIn = Jammed,
	CardDispenserJamOut = Jammed,
	RejectBinFull = RecycleBinFull,
	Empty = HopperEmpty,
	CassetteIsEmpty = HopperEmpty,
	EmptyContainer1 = HopperEmpty,
	EmptyContainer2 = HopperEmpty,
	NearEnd = HopperAlmostEmpty,
	CassetteLimitedSupply = HopperAlmostEmpty,
	OK_CleaningNeeded = WarningCleaningRequired,
	OK_CleaningError = ErrorCleaningRequired,
	Offline = NotConnected
}
