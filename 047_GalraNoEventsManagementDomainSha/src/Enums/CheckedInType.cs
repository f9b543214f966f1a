namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Zero means not checked in. Every other value names how the check-in happened.
    /// </summary>
    public enum CheckedInType
    {
        NotCheckedIn = 0,
        Manual = 1,
        Kiosk = 2,
        Auto = 3,

        // Name other callers use for the same type.
        Manually = Manual
    }
}
