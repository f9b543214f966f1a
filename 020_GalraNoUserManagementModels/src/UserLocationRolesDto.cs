/*
 * Pairs a LocationId with the Guid ids of the roles at that location.
 */
namespace GalraNo.UserManagement.Models;

public class UserLocationRolesDto
{
    public Guid LocationId { get; set; }

    public IEnumerable<Guid> Roles { get; set; }
}
