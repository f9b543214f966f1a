/*
 * Abstract base for speaker devices; it fixes the functional class and leaves getting and setting
 * the volume to derived classes.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Common.Devices;

public abstract class Speaker : DeviceBase, ISpeaker
{
    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Speaker;

    public abstract DeviceOperationResult SetVolume(int value);

    public abstract DeviceOperationResult<int> GetVolume();
}
