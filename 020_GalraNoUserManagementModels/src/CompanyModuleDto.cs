/*
 * Per-company entry that lists settings groups under the company Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class CompanyModuleDto
{
    public Guid CompanyId { get; set; }
    public CompanyModuleSettingsDto[] CompanyModulesSettings { get; set; }
}
