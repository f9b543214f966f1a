/*
 * Extends the shared id-and-name model with a flag marking the default profile.
 */
using GalraNo.Common.Models.Dto;

namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    public sealed class IdvProfileNameDto : ObjectIdWithName
    {
        public bool IsDefault { get; set; }
    }
}
