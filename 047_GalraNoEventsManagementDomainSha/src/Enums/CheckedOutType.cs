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
        Auto = 3,

        // Names other callers use for the same types.
        Manually = Manual,
        System = Auto
    }
}
