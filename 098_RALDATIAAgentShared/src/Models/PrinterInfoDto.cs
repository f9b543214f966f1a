/*
 * Printer settings: instance name, paper width, an optional paper height and whether printing goes
 * through the dispenser.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class PrinterInfoDto
    {
        public string InstanceName { get; set; }
        public int PaperWidth { get; set; }
        public int? PaperHeight { get; set; }
        public bool UseDispenserForPrinting { get; set; }
    }
}
