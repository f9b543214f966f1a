using System.ComponentModel;
using System.Xml.Linq;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IDevice : INotifyPropertyChanged
{
	Guid Id { get; set; }

	string InstanceName { get; set; }

	DeviceFunctionalClass FunctionalClass { get; }

	string ModelName { get; }

	string ManufacturerName { get; }

	object Options { get; }

	DeviceState State { get; }

	string StateMessage { get; }

	string StateDebugMessage { get; }

	/// <summary>
	/// Reinitialization of this device is logged at Debug instead of Info.
	/// </summary>
	bool LogReinitializationAsDebug { get; }

	bool SetConfig(XElement config);

	bool SetConfig(string config);

	XElement GetConfig();

	string GetConfigString();

	Task<DeviceOperationResult> Initialize();

	/// <summary>
	/// Initialize for the reset loop: releases a device that is not finalized, then initializes it.
	/// </summary>
	Task<DeviceOperationResult> TryInitialize();

	Task<DeviceOperationResult> Check();

	Task<DeviceOperationResult> Release();

	void ProcessCommand(string command, string data);

	Task<TResult> ProcessCommand<TData, TResult>(string command, TData data);
}
