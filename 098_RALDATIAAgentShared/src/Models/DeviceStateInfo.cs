using System;
using GalraNo.DeviceManagement.Abstractions.Models;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// The heartbeat the agent posts to devices/{DeviceId}/states.
    /// </summary>
    public class DeviceStateInfo : DeviceStateModel
    {
        public Guid DeviceId { get; set; }
    }
}
