using System;

namespace GalraNo.EventsManagement.Abstractions.Models
{
	/// <summary>
	/// Represents the properties of a visit type.
	/// </summary>
	public class VisitTypeProperties
	{
		/// <summary>
		/// Gets or sets the name of the visit type.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the short name of the visit type.
		/// </summary>
		public string ShortName { get; set; }

		/// <summary>
		/// Gets or sets the description of the visit type.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visit type is active.
		/// </summary>
		public bool Active { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visit type is the default visit type.
		/// </summary>
		public bool Default { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the visit type is for unplanned visits.
		/// </summary>
		public bool UnplannedVisit { get; set; }

		/// <summary>
		/// Gets or sets the user role IDs that have permission to view visits of this visit type.
		/// </summary>
		public Guid[] ViewVisitRoleIds { get; set; }

		/// <summary>
		/// Gets or sets the user role IDs that have permission to edit visits of this visit type.
		/// </summary>
		public Guid[] EditVisitRoleIds { get; set; }

		/// <summary>
		/// Gets or sets the user role IDs that have permission to view visit history of this visit type.
		/// </summary>
		public Guid[] ViewVisitHistoryRoleIds { get; set; }

		/// <summary>
		/// Gets or sets the user role IDs that have permission to view waiting list of this visit type.
		/// </summary>
		public Guid[] ViewWaitListRoleIds { get; set; }

		/// <summary>
		/// parking settings
		/// </summary>
		public VisitTypeParkingIntegrationSettingsDto Parking { get; set; }
	}
}
