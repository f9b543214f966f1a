/*
 * Lifecycle state of a device, values 0 to 6, with many alias names that drivers use mapped onto
 * those seven values.
 */
using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

public enum DeviceState
{
	[EnumDescription("Unknown")]
	Unknown = 0,

	[EnumDescription("Initialized")]
	Initialized = 1,

	[EnumDescription("Busy")]
	Busy = 2,

	[EnumDescription("Initialization")]
	Finalized = 3,

	[EnumDescription("Initialization")]
	ReinitializationRequired = 4,

	[EnumDescription("Initialization")]
	Initialization = 5,

	[EnumDescription("Error")]
	Error = 6,

	// Names the drivers and callers use for the same states.
	Operational = Initialized,
	SuccessfullyInitialized = Initialized,
	Working = Initialized,
	Ready = Initialized,
	Up = Initialized,
	Ok = Initialized,
	INITIALIZED = Initialized,
	Info = Initialized,
	Idle = Initialized,
	Checked = Initialized,
	WarningConfiguration = Initialized,
	Active = Busy,
	InternallyUnusable = Busy,
	ProgramUpdateWaiting = Busy,
	Disconnected = Finalized,
	Off = Finalized,
	NotActive = Finalized,
	FINALIZED = Finalized,
	/// <summary>
	/// Offline maps to ReinitializationRequired (4) and Degraded maps to Error (6), the two
	/// outcomes that the WithoutComplaint fail reason separates.
	/// </summary>
	Offline = ReinitializationRequired,
	OfflineOk = ReinitializationRequired,
	RequireRelease = ReinitializationRequired,
	UsbDisconnected = ReinitializationRequired,
	Initializing = Initialization,
	/// <summary>
	/// NotInitialized is 0, the same as Unknown and the default of a DeviceState field.
	/// </summary>
	NotInitialized = Unknown,
	Degraded = Error,
	Failed = Error,
	Critical = Error,
	Alert = Error,
	Bad = Error,
	InitializationError = Error
}
