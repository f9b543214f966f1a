/*
 * Adds a required LocationId and an optional ParentId to the shared resource properties.
 */
namespace GalraNo.UserManagement.Models.Resources;

public sealed class ResourcePropertiesDto : ResourceBasePropertiesDto
{
    public Guid LocationId { get; set; }

    public Guid? ParentId { get; set; }
}
