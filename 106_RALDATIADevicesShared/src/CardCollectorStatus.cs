using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

/// <summary>
/// Values are fixed numbers and may be stored or sent, so do not renumber.
/// </summary>
public enum CardCollectorStatus
{
	[EnumDescription("Unknown")]
    Unknown = 0,

	[EnumDescription("OK")]
    Ok = 1,

	[EnumDescription("Fail")]
    Fail = 2,

	[EnumDescription("Not connected")]
    NotConnected = 3,

	[EnumDescription("Near full")]
	NearFull = 4,

	[EnumDescription("Full")]
	Full = 5,

	// Names the drivers and callers use for the same statuses.
	OK = Ok,
	Ready = Ok,
	Error = Fail,
	DeviceAbsent = NotConnected
}
