/*
 * Batch of licenses and plugin licenses that reuses the list-view DTO types.
 */
namespace GalraNo.UserManagement.Models;

public class ImportLicensesDto
{
    public LicenseDto[] Licenses { get; set; }
    public PluginLicenseDto[] PluginLicenses { get; set; }
}
