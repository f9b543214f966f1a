/*
 * Update input for solution settings, matching the full DTO but without Id. It has no default flag
 * either.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public sealed class UpdateSolutionSettingsDto
	{
		public string Name { get; set; }

		public string SolutionConfig { get; set; }

		public Guid[] SolutionFilesIds { get; set; }

		public Guid[] IdVerificationProfilesIds { get; set; }

		public bool Online { get; set; }

		public SolutionSettingsDetailsDto[] Details { get; set; }
	}
}
