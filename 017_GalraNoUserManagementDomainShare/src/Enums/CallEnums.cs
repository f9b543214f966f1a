namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Type of call target
    /// </summary>
    public enum CallTargetType
    {
        /// <summary>
        /// Values are explicit, so members can be reordered without changing stored numbers, but
        /// existing numbers must not be reused.
        /// </summary>
        Host = 0,
        Organization = 1,
        Reception = 2,
        CallQueue = 3
    }

    /// <summary>
    /// Call status
    /// </summary>
    public enum CallStatus
    {
        /// <summary>
        /// Pending is 0, so an unset status reads as Pending.
        /// </summary>
        Pending = 0,
        Initiating = 1,
        Ringing = 2,
        Active = 3,
        Completed = 4,
        Missed = 5,
        Cancelled = 6,
        Declined = 7,
        Busy = 8,
        Failed = 9,

        // Name the agent uses for the same status.
        Connected = Active
    }

    /// <summary>
    /// Call mode
    /// </summary>
    public enum CallMode
    {
        Audio = 0,
        Video = 1
    }

    /// <summary>
    /// Call provider
    /// </summary>
    public enum CallProvider
    {
        Teams = 0,
        MicroSip = 1,
        WebRtc = 2
    }

    /// <summary>
    /// Call recording mode
    /// </summary>
    public enum CallRecordingMode
    {
        /// <summary>
        /// AudioVideo is 0 and therefore the default recording mode.
        /// </summary>
        AudioVideo = 0,
        Audio = 1
    }

    /// <summary>
    /// Call recording status
    /// </summary>
    public enum CallRecordingStatus
    {
        /// <summary>
        /// Processing is 0, so a newly created recording status starts as Processing.
        /// </summary>
        Processing = 0,
        Ready = 1,
        Failed = 2
    }

    /// <summary>
    /// Recording storage location type
    /// </summary>
    public enum CallRecordingStorageType
    {
        Platform = 0,
        Customer = 1
    }

    /// <summary>
    /// Recording storage provider type
    /// </summary>
    public enum CallRecordingStorageProviderType
    {
        OneDrive = 0,
        Sharepoint = 1
    }
}
