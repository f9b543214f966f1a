/*
 * Plain data holder carrying a batch of device log items.
 */
using RALDATIA.Agent.Shared.Models;
using System.Collections.Generic;

namespace RALDATIA.Agent.GalraNoClient.Commands
{
    public class AddDeviceLogsCommand
    {
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public IEnumerable<DeviceLogItem> Items { get; set; }
    }
}
