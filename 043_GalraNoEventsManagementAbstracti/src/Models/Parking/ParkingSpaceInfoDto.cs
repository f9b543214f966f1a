/*
 * Describes a parking space by id, text number, level and area, and space type.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Parking
{
	public sealed class ParkingSpaceInfoDto
	{
		public Guid Id { get; set; }

		public string Number { get; set; }

		public string Level { get; set; }

		public string Area { get; set; }

		public ParkingSpaceType Type { get; set; }
	}
}
