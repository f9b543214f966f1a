/*
 * Pairs a serial port name with the device description found for it.
 */
namespace RALDATIA.Devices.Common.Devices
{
    public class ComPortInfo
    {
        public string PortName { get; set; }
        
        public string Description { get; set; }
    }
}
