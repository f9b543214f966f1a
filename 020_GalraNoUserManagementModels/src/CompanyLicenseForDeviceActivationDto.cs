/*
 * Trimmed form of CompanyLicenseDto without company id, company name or status. It keeps the
 * license text, device counts, expiration and order number.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models;

public class CompanyLicenseForDeviceActivationDto: IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string License { get; set; }
    public int AvailableDeviceCount { get; set; }
    public int MaxDeviceCount { get; set; }
    public string Description { get; set; }
    public DateTime ExpirationDate { get; set; }
    public string OrderNumber { get; set; }
}
