using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;

namespace Custom.PP54SM.Printer
{
    /// <summary>
    /// This class is the printer object itself
    /// </summary>
    partial class Pp54Printer : LandaBex
    {
        /// <summary>
        /// Identifier of this model in the device type list; 568 is used as given.
        /// </summary>
        public const ulong PrinterGSI = 568;

        /// <summary>
        /// Constructor
        /// </summary>
        public Pp54Printer()
        {
            // Marks this instance as the PP54 model so shared printer logic treats it accordingly.
            this.SelectedModel = SupportedModels.Pp54Model;
        }
    }
}
