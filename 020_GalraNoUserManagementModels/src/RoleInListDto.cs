/*
 * Adds nothing to RoleBaseDto; it is a distinct sealed type for role lists.
 */
namespace GalraNo.UserManagement.Models;

public sealed class RoleInListDto: RoleBaseDto
{
    
}
