/*
 * Accepts a code and read data to store as a check-in record.
 */
namespace RALDATIA.Plugin.FenreMex
{
    public interface ICheckInManager
    {
        public bool WriteData(string code, string data);
    }
}
