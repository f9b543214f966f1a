/*
 * Declares a filtered, paged device-log query and a batch lookup of device names with their
 * groups; the lookup has the same signature as the one on IDeviceClient.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IDeviceCurrentUserClient
    {
        /// <summary>
        /// No parameter here has a default, so every argument must be supplied, including the
        /// token; deviceId, from, to and both index bounds accept null.
        /// </summary>
        Task<QueryList<DeviceLogDto>> GetDeviceLogs(Guid? deviceId,
                                                    LogType[] logTypes,
                                                    DeviceLogEventId[] eventIds,
                                                    bool onlyWithEventId,
                                                    DateTime? from,
                                                    DateTime? to,
                                                    int? startIndex,
                                                    int? endIndex,
                                                    string sort,
                                                    CancellationToken cancellationToken);

        Task<DeviceNameWithGroupDto[]> GetNamesWithGroups(Guid[] ids, CancellationToken cancellationToken);
    }
}
