/*
 * Flat export row for a license: license text, device count, expiry, owning company name and order
 * number.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class LicensesExportDto
{
    public string License { get; set; }
    public int NumberOfDevices { get; set; }

    public DateTime ExpirationDate { get; set; }

    public string CompanyName { get; set; }

    public string OrderNumber { get; set; }
}
