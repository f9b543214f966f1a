/*
 * A floor's shared properties together with its own Guid identifier.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class FloorDto : FloorPropertiesDto
	{
		public Guid Id { get; set; }
	}
}
