/*
 * Notification create input: the shared properties plus type and method, which update input lacks.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models.Notification
{
	public sealed class CreateNotificationDto : NotificationProperties
	{
		public TemplateType Type { get; set; }

		public NotificationMethod Method { get; set; }
	}
}
