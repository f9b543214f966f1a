namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Values are explicit, so a stored number keeps its meaning if members are reordered; 0 means
    /// no hardware attached.
    /// </summary>
    public enum  DeviceHardwareStatus
    {
        NotConnected=0, Ok=1, OkWithWarnings=2, Error=3,

        /// <summary>
        /// The hardware state cannot be told (e.g. card collector full).
        /// </summary>
        Unknown = 4,
        // Name the agent uses for the same status.
        Warning = OkWithWarnings
    }
}
