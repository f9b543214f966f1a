namespace RALDATIA.Devices.Shared.Interfaces;

public interface ICamera : IDevice
{
	string Name { get; }

	event EventHandler<NewFrameEventArgs> NewFrame;

	DeviceOperationResult StartCapture();

	DeviceOperationResult StopCapture();
}
