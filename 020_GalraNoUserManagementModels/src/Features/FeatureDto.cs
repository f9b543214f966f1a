/*
 * Pairs a feature's Guid Id with its Name.
 */
namespace GalraNo.UserManagement.Models.Features;

public sealed class FeatureDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
