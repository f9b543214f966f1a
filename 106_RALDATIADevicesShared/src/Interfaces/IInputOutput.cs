namespace RALDATIA.Devices.Shared.Interfaces;

public interface IInputOutput : IDevice
{
	bool LastOutputChannel0 { get; }

	bool IsOutputWithAutoResetSupported { get; }

	Task<DeviceOperationResult> Output(byte channel, bool on);

	Task<DeviceOperationResult> OutputWithAutoReset(byte channel, bool on, long resetTime);

	Task<DeviceOperationResult<bool>> GetInput(byte channel);
}
