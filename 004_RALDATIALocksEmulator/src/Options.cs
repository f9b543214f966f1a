/*
 * Options type for the emulator, which adds nothing to LockOptions.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.Locks.Emulator
{
    public class Options : LockOptions
    {
    }
}
