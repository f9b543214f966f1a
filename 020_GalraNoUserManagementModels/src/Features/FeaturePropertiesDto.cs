/*
 * Carries only a feature name, without the Id that FeatureDto has.
 */
namespace GalraNo.UserManagement.Models.Features;

public sealed class FeaturePropertiesDto
{
    public string Name { get; set; }
}
