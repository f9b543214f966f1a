/*
 * Holds the device's settings, licence, schedule and content data, with defaults that keep the
 * arrays, list and schedule non-null so callers can read them without null checks.
 */
using RALDATIA.Agent.Shared.Models;
using System;
using System.Collections.Generic;

namespace RALDATIA.Agent.Services
{
    public class DeviceInfoData
    {
        /// <summary>
        /// Default for ScreenShotsInterval; both interval values are mutable static fields shared
        /// by every instance.
        /// </summary>
        public static int ScreenShotsIntervalDefault = 300;
        public static int ScreenShotsIntervalMin = 30;

        /// <summary>
        /// Backing field for PriorityContent, which can become null through assignment; the getter
        /// turns null into an empty array.
        /// </summary>
        private PriorityContent[]? _priorityContent;

        public int ScreenShotsInterval { get; set; } = ScreenShotsIntervalDefault;
        public bool PlatformDisableScreenshot { get; set; } = false;

        public bool StoreFullPoPLogging { get; set; }
        /// <summary>
        /// Storing history and logs is on unless changed, while full PoP logging starts off.
        /// </summary>
        public bool StoreHistory { get; set; } = true;
        public bool StoreLogs { get; set; } = true;
        public PriorityContent[] PriorityContent { get => _priorityContent ?? Array.Empty<PriorityContent>(); set => _priorityContent = value; }
        public string? RefreshToken { get; set; }
        public string? LuckyPennyLicense { get; set; }
        public Schedule Schedule { get; set; } = new Schedule();
        public DeviceVariable[] DeviceVariables { get; set; } = Array.Empty<DeviceVariable>();
        public DeviceWorkingTime[] DeviceWorkingTimes { get; set; } = Array.Empty<DeviceWorkingTime>();
        public DateTime[] DeviceNonWorkingDays { get; set; } = Array.Empty<DateTime>();
        public string? Name { get; set; }
        public string? DeviceGroupName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public DateTime? DeviceLicenseExpiration { get; set; }
        public string? DeviceLicenseName { get; set; }
        public string? Sign { get; set; }
        public List<Guid> DownloadedFiles { get; set; } = new List<Guid>();
        public PluginLicense[] PluginsLicenses { get; set; } = Array.Empty<PluginLicense>();
        public DevicePlugin[] DevicePlugins { get; set; } = Array.Empty<DevicePlugin>();
        
    }
}
