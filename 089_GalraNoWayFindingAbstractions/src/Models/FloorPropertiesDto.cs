/*
 * Floor fields shared by the detail and builder floor shapes; FloorNumber is a string, not a
 * number.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class FloorPropertiesDto
	{
		public string FloorNumber { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public Guid? MapFileId { get; set; }

		/// <summary>
		/// Written to and read from JSON under the name mlNames.
		/// </summary>
		[JsonPropertyName("mlNames")]
		public Dictionary<string, string> MultiLanguageNames { get; set; }
	}
}
