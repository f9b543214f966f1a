using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Coarse status of one device as the agent's device controllers report it.
    /// </summary>
    public class DeviceStatusDto
    {
        public string InstanceName { get; set; }

        public DeviceStatus DeviceStatus { get; set; }
    }
}
