using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public class EventParkingIntegrationSettingsDto
	{
		/// <summary>
		/// True, if parking integration is enabled
		/// </summary>
		public bool ParkingIntegration { get; set; }

		/// <summary>
		/// Parking space type used when a booking does not specify one.
		/// </summary>
		public int DefaultParkingSpaceType { get; set; }

		public bool ParkingAutoCheckIn { get; set; }

		/// <summary>
		/// Defaults to true, so a missing value in incoming data turns automatic creation on.
		/// </summary>
		public bool ParkingAutoCreate { get; set; } = true;

		/// <summary>
		///	Integration type used for sending parking related communication.
		///	If the type is API, external system is automatically updated via API
		///	If the type is RHIZOMATIQ, updates are send via Rhizomatiq service not directly to the external system
		/// </summary>
		public IntegrationType IntegrationType { get; set; }
	}
}
