using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IDeviceManager
{
	IReadOnlyCollection<IDevice>? Devices { get; }

	IReadOnlyCollection<IDevice>? AutodetectedDevices { get; }

	bool DevicesLoaded { get; }

	event EventHandler? DevicesLoadedEvent;

	event EventHandler? DevicesChanged;

	Task LoadDevices();

	Task UnloadDevices();

	void AddDevice(IDevice device);

	Task<IDevice> AddDevice(DeviceConfiguration deviceConfiguration);

	Task<IDevice> AddAutodetectedDevice(DeviceConfiguration deviceConfiguration);

	void AddAutodetectedDevice(IDevice device);

	int RemoveAllAutodetectedDevice(Predicate<IDevice> predicate);

	void StartCheckingDevices();

	IDevice? FindDevice(DeviceFunctionalClass functionalClass, string? instanceName = null);

	IDevice GetDevice(DeviceFunctionalClass functionalClass, string? instanceName = null);

	IDevice GetDevice(DeviceFunctionalClass functionalClass, Guid id);

	IPrinter GetPrinter(string? instanceName = null);

	IRfidReader GetRfidReader(string? instanceName = null);

	IBarcodeScanner GetBarcodeScanner(string? instanceName = null);

	IProximitySensor GetProximitySensor(string? instanceName = null);

	IPhone GetPhone(string? instanceName = null);

	ISpeaker GetSpeaker(string? instanceName = null);

	ICamera GetCamera(string? instanceName = null);

	IMonitor GetMonitor(string? instanceName = null);

	IMonitor[] GetMonitors();

	ILock GetLock(string? instanceName = null);

	ILock GetLock(Guid id);

	ILed GetLed(string? instanceName = null);

	ILed GetLed(Guid id);

	ICardDispenser GetCardDispenser(string? instanceName = null);

	Task<ICardDispenser> GetAvailableCardDispenser(CardDispenserAction action);

	ICardCollector GetCardCollector(string? instanceName = null);

	IDocumentScanner GetDocumentScanner(string? instanceName = null);

	IPaymentTerminal GetPaymentTerminal(string? instanceName = null);

	ILedDisplay GetLedDisplay(string? instanceName = null);
}
