namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Result of validating a visitor's parking booking. No caller names a member; values travel as numbers.
    /// </summary>
    public enum ParkingBookingValidationStatus
    {
    }
}
