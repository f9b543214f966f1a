/*
 * License for one plugin within a company that nests the whole PluginDto rather than a plugin id.
 * It carries creation and expiration dates, a device cap, an order number, and two separate
 * strings, Signature and Sign.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class PluginLicenseDto
{
    public Guid Id { get; set; }
    public Guid CompanyId { get; set; }
    public PluginDto Plugin { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime ExpirationDate { get; set; }
    public int MaxDeviceCount { get; set; }
    public string OrderNumber { get; set; }
    public string Signature { get; set; }
    public string Sign { get; set; }
}
