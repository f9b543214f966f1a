/*
 * Groups CompanyLastPluginLicenseDto entries under the owning company's Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class CompanyLastPluginLicensesDto
{
    public Guid CompanyId { get; set; }
    public CompanyLastPluginLicenseDto[] PluginLicenses { get; set; }
}
