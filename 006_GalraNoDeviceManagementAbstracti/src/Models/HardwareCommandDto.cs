using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Command addressed to one piece of hardware by type and name; CommandData is a free-form
    /// string.
    /// </summary>
    public class HardwareCommandDto
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        public HardwareType HardwareType { get; set; }

        /// <summary>
        /// Наименование устройства
        /// </summary>
        public string HardwareName { get; set; }

        /// <summary>
        /// Наименование команды
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Данные для команды
        /// </summary>
        public string CommandData { get; set; }
    }
}
