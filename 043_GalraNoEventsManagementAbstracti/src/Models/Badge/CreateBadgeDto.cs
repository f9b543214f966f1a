/*
 * Input for creating a badge: its name and linked file id.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Badge
{
	public sealed class CreateBadgeDto
    {
        public string Name { get; set; }

		public Guid FileId { get; set; }
	}
}
