/*
 * Top of the nesting: companies, then module keys, then key/value settings.
 */
namespace GalraNo.UserManagement.Models;

public class CompanyModulesDto
{
    public CompanyModuleDto[] CompanyModules { get; set; }
}
