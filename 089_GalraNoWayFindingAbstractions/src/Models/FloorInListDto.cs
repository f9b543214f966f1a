/*
 * Slim floor summary with id, number, name and description only, and no map.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class FloorInListDto
	{
		public Guid Id { get; set; }

		public string FloorNumber { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }
	}
}
