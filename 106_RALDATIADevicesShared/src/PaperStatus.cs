using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

/// <summary>
/// Printer paper state. The drivers name the same states differently; those names are aliases.
/// Only Ok and NearEnd allow printing.
/// </summary>
public enum PaperStatus
{
	[EnumDescription("Unknown")]
	Unknown = 0,

	[EnumDescription("OK")]
	Ok = 1,

	[EnumDescription("Paper near end")]
	NearEnd = 2,

	[EnumDescription("No paper")]
	Empty = 3,

	[EnumDescription("Paper jam")]
	Jammed = 4,

	[EnumDescription("Error")]
	Error = 5,

	OK = Ok,
	Normal = Ok,
	PaperOk = Ok,
	PlentyOfPaper = Ok,
	NearEmpty = NearEnd,
	LowPaper = NearEnd,
	PaperLow = NearEnd,
	EndIsNearVia = NearEnd,
	Warning = NearEnd,
	NoPaper = Empty,
	OutOfPaper = Empty,
	PaperEnd = Empty,
	PaperLackInPrinter = Empty,
	PaperLackInEscrow = Empty,
	PaperJam = Jammed,
	PaperJamming = Jammed,
	CoverOpen = Error,
	NotAvailable = Unknown
}
