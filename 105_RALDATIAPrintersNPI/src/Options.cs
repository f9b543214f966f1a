/*
 * NPI adds no settings beyond those inherited from PrinterOptions.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Printers.NPI;

public class Options : PrinterOptions;
