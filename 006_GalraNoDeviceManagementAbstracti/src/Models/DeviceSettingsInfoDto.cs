/*
 * Settings reported for a device: permissions, startup, update and auto logon flags with domain
 * and login, storage and screenshot flags, kiosk mode, exit pin and last change time.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceSettingsInfoDto
{
    public bool HasAdministratorPermissions { get; set; }
    public bool AutoStart { get; set; }
    public bool StartPlaybackWithApplication { get; set; }
    public bool AutoUpdate { get; set; }
    public bool AutoLogon { get; set; }
    public string AutoLogonDomain { get; set; }
    public string AutoLogonLogin { get; set; }
    public DateTime? SettingsUpdatedAt { get; set; }
    /// <summary>
    /// Unlike DeviceSettingsDto, StoreHistory and StoreLogs default to false here; only
    /// ExitContentPinEnabled starts as true.
    /// </summary>
    public bool StoreHistory { get; set; }
    public bool StoreLogs { get; set; }
    public bool PlatformDisableScreenshot { get; set; }
    public bool KioskMode { get; set; }
    public bool ExitContentPinEnabled { get; set; } = true;
}
