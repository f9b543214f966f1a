/*
 * Role summary within a company: Guid Id, string Key, display Name and Abbreviation, and its
 * RoleType.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyAssignedRoleDto
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
    public string Abbreviation { get; set; }
    public RoleType RoleType { get; set; }
}
