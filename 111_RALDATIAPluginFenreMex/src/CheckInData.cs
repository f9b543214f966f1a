/*
 * One pending check-in record, as stored in the JSON backup.
 */
namespace RALDATIA.Plugin.FenreMex
{
    internal class CheckInData
    {
        public string Data { get; set; }
        public string Code { get; set; }
        public DateTime DateTime { get; set; }
    }
}
