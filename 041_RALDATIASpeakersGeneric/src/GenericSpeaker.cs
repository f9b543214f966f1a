/*
 * Speaker device that always reports itself available and reads or sets volume on the system's
 * default playback device through AudioSwitcher's CoreAudioController. Each volume call builds a
 * fresh controller, so it acts on whichever device is default at that moment, and no state is kept
 * between calls.
 */
using System.Threading.Tasks;
using AudioSwitcher.AudioApi.CoreAudio;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;

namespace RALDATIA.Speakers.Generic
{
    public class GenericSpeaker : Speaker
    {
        /// <summary>
        /// Имя поставщика оборудования.
        /// </summary>
        public override string ManufacturerName => "Speaker";

        /// <summary>
        /// Наименование модели устройства.
        /// </summary>
        public override string ModelName { get; } = "Generic";

        /// <summary>
        /// Проверка подключения устройства.
        /// </summary>
        /// <returns>Признак доступности устройства.</returns>
        protected override Task<DeviceOperationResult> CheckInt()
        {
            return Task.FromResult(new DeviceOperationResult(success: true));
        }

        /// <summary>
        /// The value goes to the device unchanged, with no range check here, and success is
        /// reported whatever the device does.
        /// </summary>
        public override DeviceOperationResult SetVolume(int value)
        {
            var defaultPlayback = new CoreAudioController().DefaultPlaybackDevice;
            defaultPlayback.Volume = value;
            return new DeviceOperationResult(success: true);
        }

        public override DeviceOperationResult<int> GetVolume()
        {
            var defaultPlayback = new CoreAudioController().DefaultPlaybackDevice;
            // The int cast truncates any fractional volume, so 37.6 reads back as 37.
            return new DeviceOperationResult<int>(data: (int)defaultPlayback.Volume, isSuccessful: true);
        }
    }
}
