/*
 * Assigns a set of role ids to one user and records the DataSource the assignment comes from.
 */
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.UserManagement.Models;

public class UserRolesModel
{
    public Guid UserId { get; set; }

    public IEnumerable<Guid> Roles { get; set; }
    public DataSource DataSource { get; set; }
}
