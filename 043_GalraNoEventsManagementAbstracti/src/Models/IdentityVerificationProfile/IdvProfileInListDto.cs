/*
 * List row for a verification profile, with id, name, description, provider and default flag. It
 * leaves out the Config string that the full profile inherits.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    public sealed class IdvProfileInListDto : IModelWithId
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IdvProvider Provider { get; set; }

		public bool IsDefault { get; set; }
	}
}
