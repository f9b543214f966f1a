/*
 * Device settings: screenshot interval, the platform screenshot switch, storage flags and the
 * unlock pin.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceSettingsDto
{
    public int ScreenShotsInterval { get; set; }
    public bool PlatformDisableScreenshot { get; set; }
    /// <summary>
    /// StoreHistory and StoreLogs default to true, while the other fields take type defaults.
    /// </summary>
    public bool StoreHistory { get; set; } = true;
    public bool StoreLogs { get; set; } = true;
    public bool StoreFullPoPLogging { get; set; }
    public string UnlockPlayerPin { get; set; }
}
