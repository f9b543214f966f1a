/*
 * Full solution settings as read: id, name, configuration string, file and verification profile
 * ids, per-visit-type details and an online flag.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
	public sealed class SolutionSettingsDto
	{
		public Guid Id { get; set; }

		public string Name { get; set; }

		public string SolutionConfig { get; set; }

		public Guid[] SolutionFilesIds { get; set; }

		public Guid[] IdVerificationProfilesIds { get; set; }

		public SolutionSettingsDetailsDto[] Details { get; set; }

		public bool Online { get; set; }
	}
}
