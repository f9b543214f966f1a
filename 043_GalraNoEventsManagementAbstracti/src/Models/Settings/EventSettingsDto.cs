/*
 * Groups event settings into separate platform, check-in, parking integration and Siport
 * integration DTOs.
 */
namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public class EventSettingsDto
	{
		public EventPlatformSettingsDto Platform { get; set; }

		public EventCheckInSettingsDto CheckIn { get; set; }

		public EventParkingIntegrationSettingsDto Parking { get; set; }

		public SiportIntegrationSettingsDto Siport { get; set; }
	}
}
