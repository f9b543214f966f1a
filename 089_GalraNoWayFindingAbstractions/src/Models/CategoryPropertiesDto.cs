/*
 * Category fields shared by the flat and tree category shapes; ParentId links a category to
 * another one by its Guid.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class CategoryPropertiesDto
	{
		public Guid? ParentId { get; set; }

		public string Name { get; set; }

		public string DefaultImage { get; set; }

		public Guid? CustomImageFileId { get; set; }

		public bool QuickFilter { get; set; }

		/// <summary>
		/// Written to and read from JSON under the name mlNames.
		/// </summary>
		[JsonPropertyName("mlNames")]
		public Dictionary<string, string> MultiLanguageNames { get; set; }
	}
}
