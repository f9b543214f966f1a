namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Kind of parking integration of an event. No caller names a member; values travel as numbers.
    /// </summary>
    public enum IntegrationType
    {
    }
}
