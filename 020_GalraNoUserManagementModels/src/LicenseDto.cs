/*
 * LicenseProperties with the license's own Guid Id added.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class LicenseDto: LicenseProperties
    {
        public Guid Id { get; set; }
    }
}
