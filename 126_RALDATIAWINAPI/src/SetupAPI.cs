using System.Runtime.InteropServices;

namespace RALDATIA.WINAPI;

/// <summary>
/// SetupAPI (setupapi.dll) declarations used to read device registry properties and power data.
/// </summary>
public static class SetupAPI
{
	[Flags]
	public enum ClassDevsFlags
	{
		DIGCF_DEFAULT = 0x00000001,
		DIGCF_PRESENT = 0x00000002,
		DIGCF_ALLCLASSES = 0x00000004,
		DIGCF_PROFILE = 0x00000008,
		DIGCF_DEVICEINTERFACE = 0x00000010
	}

	public enum RegPropertyType
	{
		SPDRP_DEVICEDESC = 0x00000000,
		SPDRP_HARDWAREID = 0x00000001,
		SPDRP_COMPATIBLEIDS = 0x00000002,
		SPDRP_SERVICE = 0x00000004,
		SPDRP_CLASS = 0x00000007,
		SPDRP_CLASSGUID = 0x00000008,
		SPDRP_DRIVER = 0x00000009,
		SPDRP_MFG = 0x0000000B,
		SPDRP_FRIENDLYNAME = 0x0000000C,
		SPDRP_DEVICE_POWER_DATA = 0x0000001E
	}

	public enum DEVICE_POWER_STATE
	{
		PowerDeviceUnspecified = 0,
		PowerDeviceD0,
		PowerDeviceD1,
		PowerDeviceD2,
		PowerDeviceD3,
		PowerDeviceMaximum
	}

	public enum SYSTEM_POWER_STATE
	{
		PowerSystemUnspecified = 0,
		PowerSystemWorking,
		PowerSystemSleeping1,
		PowerSystemSleeping2,
		PowerSystemSleeping3,
		PowerSystemHibernate,
		PowerSystemShutdown,
		PowerSystemMaximum
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SP_DEVINFO_DATA
	{
		public int cbSize;
		public Guid ClassGuid;
		public int DevInst;
		public IntPtr Reserved;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct DATA_BUFFER
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Buffer;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CM_POWER_DATA
	{
		public uint PD_Size;
		public DEVICE_POWER_STATE PD_MostRecentPowerState;
		public uint PD_Capabilities;
		public uint PD_D1Latency;
		public uint PD_D2Latency;
		public uint PD_D3Latency;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
		public DEVICE_POWER_STATE[] PD_PowerStateMapping;
		public SYSTEM_POWER_STATE PD_DeepestSystemWake;
	}

	[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern IntPtr SetupDiGetClassDevs([MarshalAs(UnmanagedType.LPStruct)] Guid classGuid, IntPtr enumerator, IntPtr hwndParent, ClassDevsFlags flags);

	[DllImport("setupapi.dll", SetLastError = true)]
	public static extern int SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

	[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern int SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, RegPropertyType property,
		ref int propertyRegDataType, ref DATA_BUFFER propertyBuffer, int propertyBufferSize, ref int requiredSize);

	[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern int SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, RegPropertyType property,
		ref int propertyRegDataType, ref CM_POWER_DATA propertyBuffer, int propertyBufferSize, ref int requiredSize);

	[DllImport("setupapi.dll", SetLastError = true)]
	public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
}
