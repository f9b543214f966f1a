/*
 * Input for creating a verification profile: the shared name, description and config, plus the
 * provider.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    public sealed class CreateIdvProfileDto :  IdvProfileCommonProperties 
    {
        public IdvProvider Provider { get; set; }
    }
}
