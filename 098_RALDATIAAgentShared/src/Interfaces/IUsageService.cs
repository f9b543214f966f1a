/*
 * Reports machine and player resource readings: CPU, memory current and peak, disk size and use,
 * and uptime. CPU and memory readings are nullable, so callers must handle null; sizes and uptime
 * are not.
 */
using System;
using System.Collections.Generic;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public interface IUsageService
    {
        public byte? GetCpuUsage();

        public byte? GetCpuPeak();

        public long GetPhysicalMemorySize();

        public long? GetPhysicalMemoryUsage();

        public long? GetPhysicalMemoryPeak();

        public long? GetPlayerMemoryUsage();

        public long? GetPlayerMemoryPeak();

        public long GetDisksSize();

        public long GetDisksSpaceOccupied();

        public TimeSpan GetSystemUpTime();

        public void SetWatchedRoots(HashSet<string> roots);

        void Shutdown();
    }
}
