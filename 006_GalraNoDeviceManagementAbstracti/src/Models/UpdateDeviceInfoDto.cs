using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    /// <summary>
    /// Device-reported state; all strings are free text, not parsed.
    /// </summary>
    public class UpdateDeviceInfoDto
    {
        /// <summary>
        /// Временная зона (например, "UTC -05:00")
        /// </summary>
        public string TimeZone { get; set; }

        /// <summary>
        /// Операционная система устройства
        /// </summary>
        public string OperationSystem { get; set; }

        /// <summary>
        /// Ip устройства
        /// </summary>
        public string IpAddress { get; set; }

        /// <summary>
        /// Версия плеера
        /// </summary>
        public string PlayerVersion { get; set; }

        /// <summary>
        /// Версия компонента GalraNoRender отвечающего за визуализацию контента
        /// </summary>
        public string RenderVersion { get; set; }

        /// <summary>
        /// Версия компонента GalraNoWatcher
        /// </summary>
        public string WatcherVersion { get; set; }

        /// <summary>
        /// Ширина экрана/монитора
        /// </summary>
        public int DisplayWidth { get; set; }

        /// <summary>
        /// Высота экрана/монитора
        /// </summary>
        public int DisplayHeight { get; set; }

        /// <summary>
        /// Device contains reboot component
        /// </summary>
        public bool RebootAvailable { get; set; }

        /// <summary>
        /// Certificate details below accompany HTTPS use.
        /// </summary>
        public bool UseHttps { get; set; }

        /// <summary>
        /// Null when the device reports no certificate.
        /// </summary>
        public DateTime? CertificateExpirationDate { get; set; }

        public string CertificateName { get; set; }
    }
}
