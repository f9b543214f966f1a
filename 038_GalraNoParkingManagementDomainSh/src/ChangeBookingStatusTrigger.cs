/*
 * Names seven causes of a booking status change, numbered 0 to 6, from automatic transitions to
 * driver arrival, departure and no-shows.
 */
using GalraNo.ParkingManagement.Domain.Shared.Enums;

namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    public enum ChangeBookingStatusTrigger
    {
        AutoTransition = 0,

        UserManualAction = 1,

        DriverArrived = 2,

        DriverLeft = 3,

        AutoCheckOut = 4,

        NoShow = 5,

        NoLateArrivalConfirmation = 6
    }
}
