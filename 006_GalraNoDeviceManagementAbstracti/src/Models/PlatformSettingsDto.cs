namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PlatformSettingsDto
    {
        /// <summary>
        /// Последовательное обновление плееров (1 device to package on time)
        /// </summary>
        public bool SequentialPlayerUpdate { get; set; }

        /// <summary>
        /// Player version approved platform-wide, kept as free text.
        /// </summary>
        public string ApprovedPlayerVersion { get; set; }
    }
}
