/*
 * Company fields inherited by CompanyProperties and CompanyForListDto: name and contact strings, a
 * storage size as long, a Monitoring flag, a responsible person and the license type enum.
 */
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class BaseCompanyDto
{
    public string Name { get; set; }
    public string ContactPerson { get; set; }
    public string ContactEmail { get; set; }
    public string ContactInformation { get; set; }
    public long StorageSize { get; set; }
    public bool Monitoring { get; set; }
    public string ResponsiblePerson { get; set; }
    public CompanyLicenseType LicenseType { get; set; }
}
