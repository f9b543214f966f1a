/*
 * Pairs a plugin name with one expiration date.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class CompanyLastPluginLicenseDto
{
    public string PluginName { get; set; }
    public DateTime ExpirationDate { get; set; }
}
