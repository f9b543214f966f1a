namespace RALDATIA.Devices.Shared.Interfaces;

public interface ICardDispenser : IDevice
{
	CardDispenserStatus LastStatus { get; }

	CardDispenserCardStatus LastCardStatus { get; }

	Task<DeviceOperationResult<string>> CardGiveOut(bool waitToApprove, byte[] printImage);

	Task<DeviceOperationResult> TakeCardIn();

	Task<DeviceOperationResult> TakeCardOut();
}
