/*
 * Declares heartbeat sending, with every metric optional, plus runtime info reporting and
 * shutdown. CPU figures are bytes, so they range from 0 to 255.
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IHeartBeatService
{
    Task SendHeartBeat(
        DeviceStatus? deviceState = null,
        long? memoryUsage = null,
        long? memoryUsagePeak = null,
        long? memoryPlayerUsage = null,
        long? memoryPlayerUsagePeak = null,
        long? memorySize = null,
        byte? cpuUsage = null,
        byte? cpuUsagePeak = null,
        long? diskUsage = null,
        long? diskSize = null,
        bool? updateInProgress = null);

    Task Shutdown();

    Task SendRuntimeInfo();
}
