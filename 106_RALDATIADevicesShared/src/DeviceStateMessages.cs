/*
 * Shared message texts for device initialization failures and device check failures.
 */
namespace RALDATIA.Devices.Shared;

public static class DeviceStateMessages
{
    public const string DeviceInitializationError = "Device initialization error";
    public const string CheckDeviceError = "Check device error";
}
