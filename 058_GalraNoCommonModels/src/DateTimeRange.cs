/*
 * Immutable start and end pair; both values are stored as given, with no ordering check.
 */
using System;

namespace GalraNo.Common.Models
{
	public sealed class DateTimeRange
	{
		public DateTime Start { get; private set; }

		public DateTime End { get; private set; }

		public DateTimeRange(DateTime start, DateTime end)
		{
			Start = start;
			End = end;
		}
	}
}
