/*
 * One module setting as a raw Key and Value string pair.
 */
namespace GalraNo.UserManagement.Models;

public class CompanyModuleSettingDto
{
    public string Key { get; set; }
    public string Value { get; set; }
}
