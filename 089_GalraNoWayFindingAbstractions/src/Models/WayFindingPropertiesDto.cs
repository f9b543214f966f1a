/*
 * Common way-finding fields inherited by the create, update and detail DTOs, including language
 * settings.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class WayFindingPropertiesDto
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public string DefaultLanguage { get; set; }

		public string[] Languages { get; set; }

		public Guid? PreviewImageId { get; set; }
	}
}
