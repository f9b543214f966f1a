/*
 * A Poi's shared properties plus its own Guid.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class PoiDto : PoiPropertiesDto
	{
		public Guid Id { get; set; }
	}
}
