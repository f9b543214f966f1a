using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.DocumentScanners.Calrefen.PageScan;

/// <summary>
/// Each setting is read and written as an XML attribute. An attribute missing from the file keeps
/// its initializer value, so the movement tolerance stays 0.1 and the retry count stays 3, while
/// every boolean switch stays off. The attempt count is meant for a scanner run by an operator, and
/// an automatic process needs a higher number.
/// </summary>
public class Options : DocumentScannerOptions
{
    /// <summary>
    /// Используется для включения валидации документа по MRZ.
    /// </summary>
    [XmlAttribute]
    public bool MrzOcr { get; set; }

    /// <summary>
    /// Используется для включения валидации по контрольной сумме для RusPass
    /// </summary>
    [XmlAttribute]
    public bool ValidateDocument { get; set; }

    /// <summary>
    /// Используется для включения сохранения в htm, страниц с поколом ForVisible
    /// </summary>
    [XmlAttribute]
    public bool SaveVisibleImage { get; set; }
    
    /// <summary>
    /// IDColect
    /// </summary>
    [XmlAttribute]
    public bool IdCollectSupport { get; set; }

    /// <summary>
    /// Максимально допустимое сдвиг между двумя последовательными сканами.
    /// Если документ сдвинулся сильнее, считается, что пользователь трясёт документом,
    /// и текущий результат отбрасывается.
    /// </summary>
    [XmlAttribute]
    public double ErrorMovementDelta { get; set; } = 0.1;

    /// <summary>
    /// Перед выдачей скана, сканер пытается сканировать, пока не замрёт, в течение этого количества итераций.
    /// Если так и не удалось выдать верный результат, значит шевелят документом.
    /// Расчитано на работу оператора, в случае автоматического процесса нужно увиличить число.
    /// </summary>
    [XmlAttribute]
    public int CountAttemptsToScanIfMovementDetected { get; set; } = 3;
}
