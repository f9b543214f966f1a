/*
 * Company row for listings that extends BaseCompanyDto with id and parent, license and plugin
 * license arrays, feature descriptors, storage usage and last access. The two NotExpired counts
 * and SenseExpirationDate are stored values and are not computed from Licenses.
 */
using System;
using GalraNo.UserManagement.Models.Features;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyForListDto: BaseCompanyDto
{
    public Guid Id { get; set; }
    public Guid? ParentId { get; set; }
    public LicenseDto[] Licenses { get; set; }
    public PluginLicenseDto[] PluginLicenses { get; set; }
    public DateTime? LastAccess { get; set; }
    public long UsedStorageSize { get; set; }
    public DateTime? SenseExpirationDate { get; set; }
    public int SenseLicensesNotExpiredCount { get; set; }
    public int ViewLicensesNotExpiredCount { get; set; }
    public FeatureDto[] Features { get; set; }
}
