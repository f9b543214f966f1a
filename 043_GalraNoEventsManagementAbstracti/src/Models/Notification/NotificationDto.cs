using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models.Notification
{
	/// <summary>
	/// Represents a notification configuration.
	/// </summary>
	public sealed class NotificationDto : NotificationProperties, IModelWithId
	{
		/// <summary>
		/// Gets or sets the unique identifier of the notification.
		/// </summary>
		public Guid Id { get; set; }
		
		/// <summary>
		/// Gets or sets the type of the notification.
		/// </summary>
		public TemplateType Type { get; set; }

		/// <summary>
		/// Gets or sets the method of the notification.
		/// </summary>
		public NotificationMethod Method { get; set; }

        /// <summary>
        /// All templates for all languages and media types are filled
        /// </summary>
        public bool AllTemplatesFilled { get; set; }

        /// <summary>
        /// Ids of the templates that belong to this notification.
        /// </summary>
        public Guid[] TemplateIds { get; set; }
	}
}
