/*
 * Fields of a Poi placed on one floor, referenced by FloorId, with its type, shape, equipment and
 * category list.
 */
using GalraNo.WayFinding.Domain.Shared;
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class PoiPropertiesDto
	{
		public Guid FloorId { get; set; }

		public string ExternalId { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public PoiType Type { get; set; }

		public double[][] Positions { get; set; }

		public double? Radius { get; set; }

		public PoiShapeType ShapeType { get; set; }

		public PoiEquipment[] Equipment { get; set; }

		/// <summary>
		/// Categories are plain strings here, unlike the Guid ids used on the category DTOs.
		/// </summary>
		public string[] Categories { get; set; }
	}
}
