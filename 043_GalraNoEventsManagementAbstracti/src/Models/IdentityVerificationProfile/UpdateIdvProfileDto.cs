/*
 * Profile update input with only the shared fields, so no provider.
 */
namespace GalraNo.EventsManagement.Abstractions.Models.IdentityVerificationProfile
{
    public sealed class UpdateIdvProfileDto : IdvProfileCommonProperties
    {
        
    }
}
