/*
 * List row for solution settings: id, name and whether it is the default.
 */
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.Settings
{
    public class SolutionSettingsInListDto
	{
        public Guid Id { get; set; }
		
		public string Name { get; set; }

		public bool IsDefault { get; set; }
	}
}
