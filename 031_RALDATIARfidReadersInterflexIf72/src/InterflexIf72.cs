/*
 * Reads card codes from a serial-port RFID reader: it gives ETX (char 3) as the frame delimiter
 * and removes the leading STX from each frame it is handed.
 */
using RALDATIA.Devices.Common.Devices;
using NLog;

namespace RALDATIA.RfidReaders.InterflexIf72;

public class InterflexIf72 : ComPortRfidReader
{
    #region Private fields

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    #endregion

    #region Public properties

    public override string ManufacturerName => "Interflex";
    
    public override string ModelName => "IF72/73";
    
    #endregion
    
    protected override string[] Splitter => new[] { ((char)3).ToString() };
    
    protected override string ProcessPortRead(string code)
    {
        _logger.Trace("Process code: " + code);
        if (code.Length < 3 || code[0] != 2)
            return string.Empty;
        
        code = code[1..].Trim();
        _logger.Trace("Read code: " + code);
        return code;
    }
}
