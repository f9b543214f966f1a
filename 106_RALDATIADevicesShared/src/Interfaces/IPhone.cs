using System.Drawing;
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IPhone : IDevice
{
	CommunicationApplication CommunicationApplication { get; }

	event PhoneEventDelegate CallStarted;

	event PhoneEventDelegate CallAnswered;

	event PhoneEventDelegate CallEnded;

	DeviceOperationResult Call(string number);

	DeviceOperationResult VideoCall(string number, Rectangle remoteVideoWindow);

	DeviceOperationResult Hangup();

	DeviceOperationResult Reset();

	void DtmfEventReceived(byte code);

	DeviceOperationResult HideVideoWindow();

	DeviceOperationResult ShowVideoWindow();
}
