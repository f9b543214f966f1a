/*
 * ObjectIdWithName extended with the role's RoleType and a location assignment flag.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Dto;

namespace GalraNo.UserManagement.Models;

public class RoleNameWithTypeDto: ObjectIdWithName
{
    public RoleType RoleType { get; set; }
    public bool AllowLocationAssignment { get; set; }
}
