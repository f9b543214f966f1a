using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Integrations.Evolis;

namespace RALDATIA.CardDispenser.EvolisCardDispenser;

/// <summary>
/// Конфігурація Evolis Card Dispenser
/// </summary>
public class Options : CardDispenserOptions, IEvolisDeviceOptions
{
    /// <summary>
    /// Ім'я принтера Evolis у системі (інстальованого драйвера)
    /// </summary>
    [XmlAttribute]
    public string? PrinterName { get; set; }

    /// <summary>
    /// Рівень логування SDK Evolis (Critical|Error|Warning|Information|Verbose)
    /// </summary>
    [XmlAttribute]
    public string? SdkLogLevel { get; set; }

    /// <inheritdoc />
    [XmlAttribute]
    public int RejectTray { get; set; } = 128;

    /// <inheritdoc />
    [XmlAttribute]
    public int InputTray { get; set; } = 1;

    /// <inheritdoc />
    [XmlAttribute]
    public int OutputTray { get; set; } = 64;

    /// <inheritdoc />
    [XmlAttribute]
    public bool ControlBezelBehavior { get; set; } = true;

    /// <inheritdoc />
    [XmlAttribute]
    public bool KeepConnectionAlive { get; set; } = true;

    /// <inheritdoc />
    [XmlAttribute]
    public bool ShareConnection { get; set; } = true;

    /// <summary>
    /// Початкова затримка перед повторним підключенням після втрати з'єднання (мс)
    /// </summary>
    [XmlAttribute]
    public int ReconnectInitialDelayMs { get; set; } = 5000;

    /// <summary>
    /// Максимальна затримка між спробами перепідключення (мс)
    /// </summary>
    [XmlAttribute]
    public int ReconnectMaxDelayMs { get; set; } = 60000;

    /// <summary>
    /// Тайм-аут очікування замка операцій (мс)
    /// </summary>
    [XmlAttribute]
    public int OperationLockTimeoutMs { get; set; } = 3000;

    /// <summary>
    /// Тайм-аут очікування замка перевірки стану (мс)
    /// </summary>
    [XmlAttribute]
    public int CheckLockTimeoutMs { get; set; } = 10000;

    /// <summary>
    /// Поріг детекції конкуруючої програми
    /// </summary>
    [XmlAttribute]
    public int OffStateThreshold { get; set; } = 3;

    /// <summary>
    /// Кількість спроб повтору при переповнені/порожньому лотку
    /// </summary>
    [XmlAttribute]
    public int TrayRetryCount { get; set; } = 3;

    /// <summary>
    /// Затримка між спробами повтору при проблемах лотка (мс)
    /// </summary>
    [XmlAttribute]
    public int TrayRetryDelayMs { get; set; } = 200;

    /// <summary>
    /// Тайм-аут очікування замка друку (мс)
    /// </summary>
    [XmlAttribute]
    public int PrintLockTimeoutMs { get; set; } = 120000;

    /// <summary>
    /// Тайм-аут виконання SDK.Print() (мс)
    /// </summary>
    [XmlAttribute]
    public int PrintTimeoutMs { get; set; } = 60000;
}
