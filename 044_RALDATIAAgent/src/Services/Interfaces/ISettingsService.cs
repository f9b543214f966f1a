using System.Threading.Tasks;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace RALDATIA.Agent.Services.Interfaces
{
    /// <summary>
    /// Provides management of device settings, including retrieval, synchronization, and persistence from the device cloud.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// Applies new settings from device cloud.
        /// </summary>
        /// <param name="dto">Settings data transfer object containing values loaded from device cloud.</param>
        Task SetSettings(UpdateDeviceSettingsOnDeviceDto dto);

        /// <summary>
        /// Sends the current device settings.
        /// </summary>
        Task SendSettings();
    }
}
