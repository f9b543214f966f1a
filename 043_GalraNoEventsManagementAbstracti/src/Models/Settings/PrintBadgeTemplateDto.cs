/*
 * Pairs one visit type id with the badge id used for printing.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public sealed class PrintBadgeTemplateDto
	{
		public Guid VisitTypeId { get; set; }

		public Guid BadgeId { get; set; }
	}
}
