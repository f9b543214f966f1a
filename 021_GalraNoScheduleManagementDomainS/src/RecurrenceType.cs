namespace GalraNo.ScheduleManagement.Domain.Shared
{
    /// <summary>
    ///     Determines how schedule item will repeats.
    /// </summary>
    public enum RecurrenceType
    {
        /// <summary>
        ///     The once.
        /// </summary>
        Once,

        /// <summary>
        ///     The hourly.
        /// </summary>
        Hourly,

        /// <summary>
        ///     The daily.
        /// </summary>
        Daily,

        /// <summary>
        ///     The weekly.
        /// </summary>
        Weekly,

        /// <summary>
        ///     The monthly.
        /// </summary>
        Monthly,

        /// <summary>
        ///     The yearly.
        /// </summary>
        Yearly
    }
}
