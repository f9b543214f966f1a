namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Whether a visitor attends an event. No caller names a member; values travel as numbers.
    /// </summary>
    public enum Attendance
    {
    }
}
