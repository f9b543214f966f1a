using System.IO;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
///     Base camera class
/// </summary>
public abstract class Camera<T> : DeviceBase<T>, ICamera where T : new()
{
    /// <inheritdoc />
    public override DeviceFunctionalClass FunctionalClass { get; } = DeviceFunctionalClass.Camera;

    /// <inheritdoc />
    public abstract string Name { get; }

    /// <inheritdoc />
    public event EventHandler<NewFrameEventArgs> NewFrame;

    /// <inheritdoc />
    public virtual DeviceOperationResult StartCapture()
    {
        return new DeviceOperationResult();
    }

    /// <inheritdoc />
    public virtual DeviceOperationResult StopCapture()
    {
        return new DeviceOperationResult();
    }

    /// <summary>
    ///     Fires new frame event
    /// </summary>
    /// <param name="stream">Scanned image stream</param>
    protected void FireNewFrame(MemoryStream stream)
    {
        NewFrame?.Invoke(this, new NewFrameEventArgs(stream));
    }
}
