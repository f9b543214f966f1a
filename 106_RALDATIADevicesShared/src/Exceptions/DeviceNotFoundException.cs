/*
 * Exception raised when a device of a given functional class and instance name cannot be resolved.
 */
namespace RALDATIA.Devices.Shared.Exceptions
{
    public class DeviceNotFoundException : Exception
    {
        public DeviceFunctionalClass DeviceFunctionalClass { get; }
        public string InstanceName { get; }

        public DeviceNotFoundException(DeviceFunctionalClass deviceFunctionalClass, string instanceName)
        {
            DeviceFunctionalClass = deviceFunctionalClass;
            InstanceName = instanceName;
        }

        /// <summary>
        /// Throws only for null; instanceName falls back to "Default" unless the caller passes null
        /// explicitly, in which case null is stored.
        /// </summary>
        public static void ThrowIfNull(object? ob, DeviceFunctionalClass deviceFunctionalClass, string? instanceName = "Default")
        {
            if (ob == null)
            {
                throw new DeviceNotFoundException(deviceFunctionalClass, instanceName);
            }
        }
    }
}
