namespace RALDATIA.Devices.Shared.Interfaces;

public interface ILicensePlateRecognition : IDevice
{
	string LastLicensePlate { get; }
}
