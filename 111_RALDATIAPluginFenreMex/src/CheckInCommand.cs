/*
 * Request body for an RFID check-in: code, timeout in seconds, optional reader name.
 */
namespace RALDATIA.Plugin.FenreMex
{
    public class CheckInCommand
    {
        public string Code { get; set; }
        public int TimeOut { get; set; } = 30;
        public string? RfidReaderInstanceName { get; set; } = null;
    }
}
