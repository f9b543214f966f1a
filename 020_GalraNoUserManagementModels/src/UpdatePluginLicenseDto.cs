/*
 * Plugin license edit fields with the same members as UpdateLicenseDto, and with no plugin,
 * company or Sign field.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class UpdatePluginLicenseDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime ExpirationDate { get; set; }
    public int MaxDeviceCount { get; set; }
    public string OrderNumber { get; set; }
    public string Signature { get; set; }
}
