/*
 * Role payload that references child roles and permissions by string keys, unlike CreateRoleModel,
 * which uses Guids. AllowLocationAssignment is a plain flag on the role.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class CreateOrUpdateRoleDto
    {
        public Guid CompanyId { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string Description { get; set; }
        public bool AllowLocationAssignment { get; set; }

        public string[] RolesKeys { get; set; }
        public string[] PermissionsKeys { get; set; }
    }
}
