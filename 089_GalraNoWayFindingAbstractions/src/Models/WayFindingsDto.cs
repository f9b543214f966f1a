/*
 * A collection of way-finding items with Total and separate all, draft, published and edited
 * counts.
 */
using System.Collections.Generic;

namespace GalraNo.WayFinding.Abstractions.Models
{
	public class WayFindingsDto
	{
		public IEnumerable<WayFindingInListDto> Items { get; set; }

		public long Total { get; set; }

		public long AllCount { get; set; }

		public long DraftCount { get; set; }

		public long PublishedCount { get; set; }

		public long EditedCount { get; set; }
	}
}
