/*
 * Core license fields shared by LicenseDto and its subclasses: owner company, name and
 * description, expiry, device cap, type, order number and a Signature string. UpdateLicenseDto
 * repeats these without CompanyId and Type.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models
{
    public class LicenseProperties
    {
        public Guid CompanyId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int MaxDeviceCount { get; set; }
        public LicenseType Type { get; set; }
        public string OrderNumber { get; set; }
        public string Signature { get; set; }
    }
}
