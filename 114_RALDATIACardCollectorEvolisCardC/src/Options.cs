using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Integrations.Evolis;

namespace RALDATIA.CardCollector.EvolisCardCollector
{
    /// <summary>
    /// Evolis device settings, each bound by XmlSerializer to an XML attribute of the same name. An
    /// attribute left out of the XML keeps the initializer value shown here. PrinterName and
    /// SdkLogLevel have no initializer, so they stay null when absent. The tray defaults are Reject
    /// 128, Input 8, Output 64 and Default 1, which are distinct powers of two. A changed value is
    /// passed on exactly as read. This class does no range checks, so any bounds on the delays,
    /// timeouts, thresholds and retry counts rest with the code that uses them. That includes
    /// whether ReconnectInitialDelayMs stays below ReconnectMaxDelayMs (5000 and 60000 by default),
    /// and how zero or negative counts are treated.
    /// </summary>
    public class Options : CardCollectorOptions, IEvolisDeviceOptions
    {
        /// <summary>
        /// Gets or sets the printer name.
        /// </summary>
        [XmlAttribute]
        public string PrinterName { get; set; }

        /// <summary>
        /// Gets or sets the Reject tray ID.
        /// </summary>
        [XmlAttribute]
        public int RejectTray { get; set; } = 128;

        /// <summary>
        /// Gets or sets the Input tray ID.
        /// </summary>
        [XmlAttribute]
        public int InputTray { get; set; } = 8;

        /// <summary>
        /// Gets or sets the Output tray ID.
        /// </summary>
        [XmlAttribute]
        public int OutputTray { get; set; } = 64;

        /// <summary>
        /// Gets or sets the Default tray ID.
        /// </summary>
        [XmlAttribute]
        public int DefaultTray { get; set; } = 1;

        /// <summary>
        /// Gets or sets a value indicating whether the card image should be erased.
        /// </summary>
        [XmlAttribute]
        public bool EraseCardImage { get; set; }

        /// <summary>
        /// Gets or sets the logging level of the Evolis SDK.
        /// </summary>
        [XmlAttribute]
        public string SdkLogLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the printer connection should be kept alive.
        /// </summary>
        [XmlAttribute]
        public bool KeepConnectionAlive { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the printer connection should be shared.
        /// </summary>
        [XmlAttribute]
        public bool ShareConnection { get; set; } = true;

        /// <summary>
        /// Gets or sets the initial delay for reconnect initialization.
        /// </summary>
        [XmlAttribute]
        public int ReconnectInitialDelayMs { get; set; } = 5000;

        /// <summary>
        /// Gets or sets the max delay for reconnect initialization.
        /// </summary>
        [XmlAttribute]
        public int ReconnectMaxDelayMs { get; set; } = 60000;

        /// <summary>
        /// Gets or sets the timeout for operation lock wait
        /// </summary>
        [XmlAttribute]
        public int OperationLockTimeoutMs { get; set; } = 3000;

        /// <summary>
        /// Gets or sets the timeout for check lock wait
        /// </summary>
        [XmlAttribute]
        public int CheckLockTimeoutMs { get; set; } = 10000;

        /// <summary>
        /// Gets or sets the number of consecutive OFF state readings required before declaring a tray fault.
        /// </summary>
        [XmlAttribute]
        public int OffStateThreshold { get; set; } = 3;

        /// <summary>
        /// Gets or sets the number of tray transition retry attempts.
        /// </summary>
        [XmlAttribute]
        public int TrayRetryCount { get; set; } = 3;

        /// <summary>
        /// Gets or sets the delay in milliseconds between tray transition retries.
        /// </summary>
        [XmlAttribute]
        public int TrayRetryDelayMs { get; set; } = 200;
    }
}
