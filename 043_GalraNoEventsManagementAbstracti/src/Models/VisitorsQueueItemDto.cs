/*
 * Queue entry as read: its own id, its event visitor's id, text, and creation and modification
 * times.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models
{
	public class VisitorsQueueItemDto:IModelWithId
	{
		public Guid Id { get; set; }

		public Guid EventVisitorId { get; set; }

		public string Text { get; set; }

        public DateTime CreatedDate { get; set; }
        
        public DateTime ModifiedDate { get; set; }
    }
}
