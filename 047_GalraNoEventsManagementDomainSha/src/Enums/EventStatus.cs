namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Starts at 1, so default(EventStatus) is not a named status.
    /// </summary>
    public enum EventStatus
    {
        Upcoming = 1, Running = 2, Finished = 3,

        // Names other callers use for the same statuses.
        New = Upcoming, Live = Running
    }
}
