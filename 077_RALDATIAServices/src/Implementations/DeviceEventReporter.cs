/*
 * Writes each device event as an NLog Info entry under a logger named after the sender, tagged
 * with the event id in the DeviceLogEventId property.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common.Extensions;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;

namespace RALDATIA.Services.Implementations;

public sealed class DeviceEventReporter : IDeviceEventReporter
{
    public void ReportEvent(DeviceLogEventId eventId, string message, string senderName)
    {
        LogManager.GetLogger(senderName)
            .WithProperty("DeviceLogEventId", eventId)
            .Info(message);
    }
}
