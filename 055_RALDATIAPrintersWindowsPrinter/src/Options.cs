/*
 * Printer options for WindowsPrinter, adding nothing beyond the inherited PrinterOptions.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Printers.WindowsPrinter;

public class Options : PrinterOptions
{
}
