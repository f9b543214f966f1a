/*
 * Reads the most recent power state of the first present device whose hardware ID contains a given
 * substring, using Windows SetupAPI device enumeration. It opens a device information set over all
 * present devices, walks it by index and reads each device's hardware ID. On the first match it
 * reads the power data property and returns its most recent state. The set is released on both
 * exits, and PowerDeviceUnspecified is returned when nothing matches or the set cannot be opened.
 */
using System.Runtime.InteropServices;
using RALDATIA.WINAPI;

#nullable disable
namespace RALDATIA.Devices.Shared;

public class DeviceHelper
{
	public static SetupAPI.DEVICE_POWER_STATE GetDevicePowerState(string hardwareIdSubStr)
	{
        IntPtr invalidHandleValue = new(-1);
        IntPtr deviceInfoSet = invalidHandleValue;
        deviceInfoSet = SetupAPI.SetupDiGetClassDevs(Guid.Empty, IntPtr.Zero, IntPtr.Zero, SetupAPI.ClassDevsFlags.DIGCF_PRESENT | SetupAPI.ClassDevsFlags.DIGCF_ALLCLASSES);
        // Seeds result with -1 so the loop runs, or with 0 so it is skipped when the handle is
        // invalid.
        int result = deviceInfoSet == invalidHandleValue ? 0 : -1;
        int memberIndex = 0;
        int powerDataType = 0;
        int requiredSize = 0;
        string hardwareId = string.Empty;
        while (result != 0)
		{
			SetupAPI.SP_DEVINFO_DATA deviceInfoData = new SetupAPI.SP_DEVINFO_DATA();
            // SetupAPI requires cbSize to hold the structure size before the call.
            deviceInfoData.cbSize = Marshal.SizeOf(deviceInfoData);
			result = SetupAPI.SetupDiEnumDeviceInfo(deviceInfoSet, memberIndex, ref deviceInfoData);
			if (result == 1)
			{
				SetupAPI.DATA_BUFFER buffer = new SetupAPI.DATA_BUFFER();
                requiredSize = 1024;
				int hardwareIdDataType = 0;
				int propertyResult = SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPI.RegPropertyType.SPDRP_HARDWAREID, ref hardwareIdDataType, ref buffer, 1024, ref requiredSize);
				hardwareId = buffer.Buffer;
				if (hardwareId.IndexOf(hardwareIdSubStr) != -1)
				{
					requiredSize = 0;
					int size = Marshal.SizeOf(new SetupAPI.CM_POWER_DATA());
					SetupAPI.CM_POWER_DATA powerData = new SetupAPI.CM_POWER_DATA()
					{
						PD_Size = (uint) size
					};
					propertyResult = SetupAPI.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref deviceInfoData, SetupAPI.RegPropertyType.SPDRP_DEVICE_POWER_DATA, ref powerDataType, ref powerData, size, ref requiredSize);
					SetupAPI.DEVICE_POWER_STATE powerState = powerData.PD_MostRecentPowerState;
					SetupAPI.SetupDiDestroyDeviceInfoList(deviceInfoSet);
					return powerState;
				}
			}
			++memberIndex;
		}
        if (deviceInfoSet != invalidHandleValue)
            SetupAPI.SetupDiDestroyDeviceInfoList(deviceInfoSet);
        return SetupAPI.DEVICE_POWER_STATE.PowerDeviceUnspecified;
	}
}
