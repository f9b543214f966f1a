/*
 * Event payload reporting a device license's new status, its expiration date (null when none was
 * passed) and the license name. All three are set once in the constructor and cannot change
 * afterwards.
 */
using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public class DeviceLicenseStatusChangedArgs : EventArgs
    {
        public DateTime? DeviceLicenseExpiration { get; }

        public DeviceLicenseStatus DeviceLicenseStatus { get; }

        public DeviceLicenseStatusChangedArgs(DateTime? licenseExpirationDate, DeviceLicenseStatus deviceLicenseStatus, 
            string licenseName)
        {
            DeviceLicenseExpiration = licenseExpirationDate;            
            DeviceLicenseStatus = deviceLicenseStatus;
            LicenseName = licenseName;
        }

        public string LicenseName { get;}
    }
}
