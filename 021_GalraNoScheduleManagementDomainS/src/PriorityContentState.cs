namespace GalraNo.ScheduleManagement.Domain.Shared
{
    /// <summary>
    ///     Represents the state of an independent scheduled item that can be played individually in addition to a
    ///     timeslot or channel playlist
    /// </summary>
    public enum PriorityContentState
    {
        /// <summary>
        ///     The item is not playing
        /// </summary>
        Inactive = 0,

        /// <summary>
        ///     The item is playing
        /// </summary>
        Playing = 1
    }
}
