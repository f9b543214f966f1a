namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Settings as reported by a device; holds no logon password.
    /// </summary>
    public class UpdateDeviceSettingsInfoDto
    {

        public bool HasAdministratorPermissions { get; set; }

        /// <summary>
        /// Defaults to true when the field is missing from the input.
        /// </summary>
        public bool ExitContentPinEnabled { get; set; } = true;

        /// <summary>
        /// Запускается автоматически после загрузки ОС
        /// </summary>
        public bool AutoStart { get; set; }

        /// <summary>
        /// Включить воспроизведение контента автоматически после запуска
        /// </summary>
        public bool StartPlaybackWithApplication { get; set; }

        public bool AutoUpdate { get; set; }

        /// <summary>
        /// Вход в Windows без прохождения экрана входа
        /// </summary>
        public bool AutoLogon { get; set; }

        /// <summary>
        /// Domain and login used only together with AutoLogon.
        /// </summary>
        public string AutoLogonDomain { get; set; }

        public string AutoLogonLogin { get; set; }

        /// <summary>
        /// Включен ли для устройства полноэкранный режим?
        /// </summary>
        public bool KioskMode { get; set; }
    }
}
