/*
 * Lists what can trigger a change of parking booking status, numbered 0 to 6 by default.
 */
namespace  GalraNo.EventsManagement.Abstractions.Models.Parking
{
    public enum ChangeParkingBookingStatusTrigger
    {
        AutoTransition,
        UserManualAction,
        DriverArrived,
        DriverLeft,
        AutoCheckOut,
        NoShow,
        NoLateArrivalConfirmation,
    }
}
