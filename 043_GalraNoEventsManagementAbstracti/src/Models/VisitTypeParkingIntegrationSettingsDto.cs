/*
 * Per-visit-type parking settings; auto-create starts true, the other flags false and the space
 * type 0.
 */
namespace GalraNo.EventsManagement.Abstractions.Models
{
	public class VisitTypeParkingIntegrationSettingsDto
	{
		public int ParkingSpaceType { get; set; }

		public bool ParkingAutoCheckIn { get; set; }

		public bool ParkingAutoCreate { get; set; } = true;

		public bool ParkingIntegration {  get; set; }

	}
}
