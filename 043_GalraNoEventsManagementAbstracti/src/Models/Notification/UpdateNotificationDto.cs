/*
 * Notification update input holding only the shared properties, without type or method.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models.Notification
{
	public sealed class UpdateNotificationDto : NotificationProperties
	{
	}
}
