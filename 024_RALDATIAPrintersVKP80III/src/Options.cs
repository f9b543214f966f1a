/*
 * Printer options for this device; adds nothing to the inherited PrinterOptions settings.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Printers.VKP80III;

public class Options : PrinterOptions
{
    public Options()
    {
      
    }
}
