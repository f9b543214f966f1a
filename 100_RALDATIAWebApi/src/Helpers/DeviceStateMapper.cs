/*
 * Extension that maps Initialized to Operational and every other DeviceState to Error.
 */
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Devices.Shared;

namespace RALDATIA.WebApi.Helpers
{
    public static class DeviceStateMapper
    {
        public static DeviceStatus Map(this DeviceState state)
        {
            return state == DeviceState.Initialized
                ? DeviceStatus.Operational
                : DeviceStatus.Error;
        }
    }
}
