/*
 * Queue entry input: only the event visitor id and text.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models
{
	public class VisitorsQueueItemProperties
	{
		public Guid EventVisitorId { get; set; }

		public string Text { get; set; }
	}
}
