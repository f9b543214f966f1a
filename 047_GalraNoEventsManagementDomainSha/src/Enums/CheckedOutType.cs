namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Mirrors CheckedInType: zero means not checked out.
    /// </summary>
    public enum CheckedOutType
    {
        NotCheckedOut = 0,
        Manual = 1,
        Kiosk = 2,
        Auto = 3
    }
}
