/*
 * LicenseDto plus a DevicesCount beside the inherited MaxDeviceCount.
 */
namespace GalraNo.UserManagement.Models
{
    public class LicenseWithCountersDto: LicenseDto
    {
        public int DevicesCount { get; set; }
    }
}
