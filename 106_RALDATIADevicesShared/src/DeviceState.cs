using RALDATIA.Common;

namespace RALDATIA.Devices.Shared;

/// <summary>
/// Finalized and ReinitializationRequired share the description "Initialization", so descriptions
/// cannot tell these states apart.
/// </summary>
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
	Error = 6
}
