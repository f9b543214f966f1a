/*
 * Reuses the shared resource properties unchanged, without a LocationId or ParentId.
 */
namespace GalraNo.UserManagement.Models.Resources;

public sealed class UpdateResourcePropertiesDto : ResourceBasePropertiesDto
{
}
