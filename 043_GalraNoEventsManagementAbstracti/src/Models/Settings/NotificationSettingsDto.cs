/*
 * Recipient choices for one notification, by its id: organizer, deputy organizer and creator
 * flags, plus an optional reception id.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public sealed class NotificationSettingsDto
	{
		public Guid NotificationId { get; set; }

		public bool SendToOrganizer { get; set; }

		public bool SendToDeputyOrganizer { get; set; }

		public Guid? SendToReceptionId { get; set; }

		public bool SendToCreator { get; set; }
	}
}
