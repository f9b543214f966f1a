/*
 * Carries the optional destination company id for a way-finding copy.
 */
using System;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class CopyWayFindingDto
	{
		public Guid? DestinationCompanyId { get; set; }
	}
}
