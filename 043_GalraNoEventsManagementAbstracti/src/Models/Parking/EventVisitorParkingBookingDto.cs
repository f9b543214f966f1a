/*
 * Parking booking as returned for an event visitor: space details, plates, status and the
 * status-change trigger, and late-arrival and restricted-edit flags. The end time is nullable here
 * but required in the create request.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Parking
{
	public sealed class EventVisitorParkingBookingDto
	{
		public Guid Id { get; set; }

		public ParkingSpaceInfoDto ParkingSpace { get; set; }

		public string[] LicensePlates { get; set; }

		public DateTime StartDateTime { get; set; }

		public DateTime? EndDateTime { get; set; }

		public ParkingBookingStatus Status { get; set; }

		public ChangeParkingBookingStatusTrigger ChangeStatusTrigger { get; set; }


		public bool LateArrivalConfirmed { get; set; }

		public bool RestrictedEdit { get; set; }
	}
}
