/*
 * Common role fields inherited by RoleDto and RoleInListDto; Id satisfies IModelWithId.
 * IncludeDeletedRole and DeletedDate are nullable extras beside the core role fields.
 */
using System;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models;

public class RoleBaseDto: IModelWithId
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public string Abbreviation { get; set; }
    public RoleType RoleType { get; set; }
    public string Description { get; set; }
    public bool AllowLocationAssignment { get; set; }
    public bool? IncludeDeletedRole { get; set; }
    public DateTime? DeletedDate { get; set; }
}
