namespace GalraNo.ScheduleManagement.Domain.Shared
{
    /// <summary>
    ///     Schedule Item Status.
    /// </summary>
    public enum ScheduleStatus
    {
        /// <summary>
        ///     The draft.
        /// </summary>
        Draft = 1,

        /// <summary>
        ///     The published.
        /// </summary>
        Published = 2,

        /// <summary>
        ///     The edited.
        /// </summary>
        Edited = 3
    }
}
