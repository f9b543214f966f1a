/*
 * Pairs a floor's config string with the Guids of its files.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class FloorConfigAndFilesDto
	{
		public string Config { get; set; }

		public Guid[] FilesIds { get; set; }
	}
}
