/*
 * Options type for the Zebra native scanner; it adds nothing to the inherited barcode scanner
 * options.
 */
using System.Text.Json.Serialization;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.BarcodeScanners.ZebraNative;

public class Options : BarcodeScannerOptions
{
    public Options ()
    {
    }
}
