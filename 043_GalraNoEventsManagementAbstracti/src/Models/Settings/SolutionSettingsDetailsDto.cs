/*
 * Notification settings tied to an optional visit type id within solution settings.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public sealed class SolutionSettingsDetailsDto
	{
		public Guid? VisitTypeId { get; set; }

		public NotificationSettingsDto[] Notifications { get; set; }
	}
}
