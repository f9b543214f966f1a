/*
 * Input for updating a badge's name and linked file id.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Badge
{
	public class UpdateBadgeDto 
	{
		public string Name { get; set; }

		public Guid FileId { get; set; }
	}
}
