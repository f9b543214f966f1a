/*
 * License as seen per company, with the company's name stored beside its id, a LicenseStatus, and
 * an order number; Id satisfies IModelWithId.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models
{
    public class CompanyLicenseDto: IModelWithId
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string Name { get; set; }
        public string License { get; set; }
        /// <summary>
        /// The two device counts are independent ints, and nothing in this type keeps
        /// AvailableDeviceCount within MaxDeviceCount.
        /// </summary>
        public int AvailableDeviceCount { get; set; }
        public int MaxDeviceCount { get; set; }
        public string Description { get; set; }
        public DateTime ExpirationDate { get; set; }
        public LicenseStatus Status { get; set; }
        public string OrderNumber { get; set; }
    }
}
