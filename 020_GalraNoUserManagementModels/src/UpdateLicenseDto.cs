/*
 * License edit fields, which are LicenseProperties without CompanyId and Type, so an update
 * carries neither the owner nor the license type.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class UpdateLicenseDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int MaxDeviceCount { get; set; }
        public string OrderNumber { get; set; }
        public string Signature { get; set; }
    }
}
