/*
 * Floor with the shared fields plus id, map URL, config and file ids.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class FloorInListForBuilderDto : FloorPropertiesDto
	{
		public Guid Id { get; set; }

		public string MapFileUrl { get; set; }

		public string Config { get; set; }

		public Guid[] FilesIds { get; set; }
	}
}
