/*
 * Booking request for an event visitor's parking, with an optional space id and an optional space
 * type. It also carries plates, required start and end times, a comment and an adjust-times flag.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Parking
{
	public sealed class CreateEventVisitorParkingBookingDto
	{
		public Guid? ParkingSpaceId { get; set; }

		public ParkingSpaceType? ParkingSpaceType { get; set; }

		public string[] LicensePlates { get; set; }

		public DateTime StartDateTime { get; set; }

		public DateTime EndDateTime { get; set; }

		public string Comment { get; set; }

		public bool AdjustBookingTimes { get; set; }
	}
}
