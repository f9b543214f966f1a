/*
 * Options type for the input/output emulator, adding nothing to WeighingTerminalOptions.
 */
using RALDATIA.Common;
using NLog;

using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.InputOutput.Emulator
{
    public class Options : WeighingTerminalOptions

    {
        public Options() : base()
        {

        }
    }
}
