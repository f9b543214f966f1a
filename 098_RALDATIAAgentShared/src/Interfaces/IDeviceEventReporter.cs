/*
 * Declares device event reporting; EventIdLogProperty holds the log property name
 * "DeviceLogEventId".
 */
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceEventReporter
{
    public const string EventIdLogProperty = "DeviceLogEventId";
    void ReportEvent(DeviceLogEventId eventId, string message, string senderName);
}
