/*
 * Bundles a way-finding's id, name and modified date with its builder floors and flat category
 * list.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class PublishedWayFindingDto
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public DateTime ModifiedDate { get; set; }

		public FloorInListForBuilderDto[] Floors { get; set; }

		public CategoryDto[] Categories { get; set; }
	}
}
