/*
 * Settings to apply on a device, including the auto-logon password and flags for screenshots,
 * history and logs.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class UpdateDeviceSettingsOnDeviceDto
    {
        public bool AutoStart { get; set; }

        public bool StartPlaybackWithApplication { get; set; }

        public bool AutoUpdate { get; set; }

        public bool AutoLogon { get; set; }

        public string AutoLogonDomain { get; set; }

        public string AutoLogonLogin { get; set; }

        public string AutoLogonPassword { get; set; }
        
        public bool PlatformDisableScreenshot { get; set; }

        public bool KioskMode { get; set; }

        /// <summary>
        /// ExitContentPinEnabled, StoreHistory and StoreLogs start true, so a new instance or a
        /// JSON body that omits them keeps them on; every other flag starts false.
        /// </summary>
        public bool ExitContentPinEnabled { get; set; } = true;

        public bool StoreHistory { get; set; } = true;
        
        public bool StoreLogs { get; set; } = true;
    }
}
