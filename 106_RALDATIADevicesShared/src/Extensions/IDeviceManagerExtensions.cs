/*
 * Typed helpers over IDeviceManager. GetPhone filters the device list itself and throws
 * DeviceNotFoundException when no phone fits. The other methods pass a functional class and an
 * instance name to FindDevice or GetDevice and cast the result to the matching interface.
 */
using System.Linq;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Devices.Shared.Extensions;

public static class IDeviceManagerExtensions
{
    public static IPhone GetPhone(this IDeviceManager manager, CommunicationApplication communicationApplication)
    {
        // A null Devices list counts as empty; a phone must match both the functional class and
        // the communication application, and the matches are sorted by InstanceName so the pick
        // below follows name order.
        IPhone[] phones = (manager.Devices ?? Array.Empty<IDevice>())
            .OfType<IPhone>()
            .Where(p => p.FunctionalClass == DeviceFunctionalClass.Phone
                        && p.CommunicationApplication == communicationApplication)
            .OrderBy(p => p.InstanceName).ToArray();
		
        // Prefers the first Initialized phone in name order, else the first phone of any state:
        // with A Busy and B Initialized it returns B, and with both Busy it returns A.
        IPhone? phone = phones.FirstOrDefault(p => p.State == DeviceState.Initialized) ?? phones.FirstOrDefault();

		// The exception records the communication application name as its instance name.
		DeviceNotFoundException.ThrowIfNull(phone, DeviceFunctionalClass.Phone, communicationApplication.ToString());
			
        return phone!;
    }

	public static IWeighingTerminal? FindWeighingTerminal(this IDeviceManager manager, string? instanceName = null)
	{
		// The explicit cast passes null through but throws InvalidCastException if the found
		// device does not implement the interface.
		return (IWeighingTerminal?)manager.FindDevice(DeviceFunctionalClass.WeighingTerminal, instanceName);
	}

	public static IWeighingTerminal GetWeighingTerminal(this IDeviceManager manager, string? instanceName = null)
	{
		return (IWeighingTerminal)manager.GetDevice(DeviceFunctionalClass.WeighingTerminal, instanceName);
	}

	public static IPageScanner? FindPageScanner(this IDeviceManager manager, string? instanceName = null)
	{
		return (IPageScanner?)manager.FindDevice(DeviceFunctionalClass.PageScanner, instanceName);
	}

	public static IPageScanner GetPageScanner(this IDeviceManager manager, string? instanceName = null)
	{
		return (IPageScanner)manager.GetDevice(DeviceFunctionalClass.PageScanner, instanceName);
	}
	
	public static IInputOutput GetInputOutput(this IDeviceManager manager, string? instanceName = null)
	{
		return (IInputOutput)manager.GetDevice(DeviceFunctionalClass.InputOutput, instanceName);
	}

	public static IInputOutput? FindInputOutput(this IDeviceManager manager, string? instanceName = null)
	{
		return (IInputOutput?)manager.FindDevice(DeviceFunctionalClass.InputOutput, instanceName);
	}

	public static ILicensePlateRecognition GetLicensePlateRecognition(this IDeviceManager manager, string? instanceName = null)
	{
		return (ILicensePlateRecognition)manager.GetDevice(DeviceFunctionalClass.LicensePlateRecognition, instanceName);
	}

	public static ILicensePlateRecognition? FindLicensePlateRecognition(this IDeviceManager manager, string? instanceName = null)
	{
		return (ILicensePlateRecognition?)manager.FindDevice(DeviceFunctionalClass.LicensePlateRecognition, instanceName);
	}
}
