/*
 * Base for digital input/output devices. Subclasses must implement Output, while auto-reset output
 * and input reading answer "Not supported" until overridden. LastOutputChannel0 is a
 * change-notified flag that subclasses set for channel 0.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Common.Devices;

public abstract class InputOutput<T> : DeviceBase<T>, IInputOutput
    where T : new()
{
    #region Fields

    private bool _lastOutputChannel0;

    #endregion
    
    #region Properties

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.InputOutput;

    public bool LastOutputChannel0
    {
        get => _lastOutputChannel0;
        protected set => SetProperty(ref _lastOutputChannel0, value);
    }

    /// <summary>
    /// False by default, matching the "Not supported" failure of OutputWithAutoReset. Overriding
    /// one calls for overriding the other.
    /// </summary>
    public virtual bool IsOutputWithAutoResetSupported => false;

    #endregion

    public abstract Task<DeviceOperationResult> Output(byte channel, bool on);

    public virtual Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on, long resetTime)
    {
        return Task.FromResult<DeviceOperationResult>(
            new DeviceOperationResult(false, "Not supported"));
    }

    public virtual Task<DeviceOperationResult<bool>> GetInput(byte channel)
    {
        return Task.FromResult<DeviceOperationResult<bool>>(
            new DeviceOperationResult<bool>(false, "Not supported"));
    }

    protected InputOutput()
    {
    }
}
