namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Flag selecting the advanced-settings path.
    /// </summary>
    public class UpdateDeviceAdvancedSettingDto
    {
        /// <summary>
        /// Обновить через Advanced Settings
        /// </summary>
        public bool UpdateAdvanced { get; set; }
    }
}
