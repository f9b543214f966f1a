/*
 * Collects CompanyModuleSettingDto pairs under a single ModuleKey.
 */
namespace GalraNo.UserManagement.Models;

public class CompanyModuleSettingsDto
{
    public string ModuleKey { get; set; }
    public CompanyModuleSettingDto[] CompanyModuleSettings { get; set; }
}
