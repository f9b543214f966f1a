using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Notification
{
	/// <summary>
	/// Represents the common properties of a notification (that are used for both Create and Update commands).
	/// </summary>
	public abstract class NotificationProperties
	{
		/// <summary>
		/// Gets or sets the name of the notification.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description of the notification.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the IDs of the visit types associated with the notification.
		/// </summary>
		public Guid[] VisitTypeIds { get; set; }

		/// <summary>
		/// Gets or sets the IDs of the locations associated with the notification.
		/// </summary>
		public Guid[] LocationIds { get; set; }

		/// <summary>
		/// Indicates whether the notification is the default one.
		/// </summary>
		public bool IsDefault { get; set; }

		/// <summary>
		/// Attach an ICal file to the notification email message.
		/// </summary>
		public bool AttachICal { get; set; }
	}
}
