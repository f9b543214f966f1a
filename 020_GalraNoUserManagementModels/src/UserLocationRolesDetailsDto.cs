/*
 * Lists full role records for one LocationId, whereas UserLocationRolesDto holds only role ids.
 */
namespace GalraNo.UserManagement.Models;

public class UserLocationRolesDetailsDto
{
    public Guid LocationId { get; set; }

    public RoleBaseDto[] Roles { get; set; }
}
