/*
 * Pairs a sequence of device variables with a separate long total count.
 */
using RALDATIA.Agent.Shared.Models;
using System.Collections.Generic;

namespace RALDATIA.Agent.GalraNoClient.Dtos
{
    public class DeviceVariablesDto
    {
        public IEnumerable<DeviceVariable> Items { get; set; }
        public long Total { get; set; }
    }
}
