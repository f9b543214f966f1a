/*
 * Maps an ExternalId to a role and, optionally, to a group and a location. Each target appears as
 * a key plus an id, and only RoleId is non-nullable.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class ExternalRoleMappingProperties
{
    public string ExternalId { get; set; }
    public string RoleKey { get; set; }
    public Guid RoleId { get; set; }
    public string GroupKey { get; set; }
    public Guid? GroupId { get; set; }
    public string LocationKey { get; set; }
    public Guid? LocationId { get; set; }
}
