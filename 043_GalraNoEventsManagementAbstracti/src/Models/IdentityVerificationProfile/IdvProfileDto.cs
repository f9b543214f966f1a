using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    /// <summary>
    /// Dto used to get ID verification profile
    /// </summary>
    public sealed class IdvProfileDto : IdvProfileCommonProperties
    {
        /// <summary>
        /// Provider is returned for reading but cannot be changed through the update payload.
        /// </summary>
        public Guid Id { get; set; }

        public IdvProvider Provider { get; set; }

		public bool IsDefault { get; set; }

	}
}
