/*
 * Sealed holder for a device configuration given as plain text.
 */
namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public sealed class UpdateDeviceConfigDto
    {
        /// <summary>
        /// Конфигурация (Текст)
        /// </summary>
        public string ConfigText { get; set; }
    }
}
