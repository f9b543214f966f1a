/*
 * Way-finding fields plus id, a ProjectStatus value and the last modified time.
 */
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class WayFindingDto : WayFindingPropertiesDto
	{
		public Guid Id { get; set; }

		public ProjectStatus Status { get; set; }

		public DateTime ModifiedDate { get; set; }
	}
}
