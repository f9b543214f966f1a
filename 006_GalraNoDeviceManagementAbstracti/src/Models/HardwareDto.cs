using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Hardware entry; Id is a string, unlike the Guid ids elsewhere.
    /// </summary>
    public class HardwareDto
    {
        /// <summary>
        /// Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Модель
        /// </summary>
        public string Model { get; set; }
        /// <summary>
        /// Производитель
        /// </summary>
        public string Manufacturer { get; set; }
        /// <summary>
        /// Тип устройства
        /// </summary>
        public HardwareType Type { get; set; }
    }
}
