/*
 * Asynchronous contract for device operations: paged listing, single lookup, create, update,
 * delete, license and time-zone queries, and batch lookups that take Guid arrays and return
 * arrays. It can also send a method name with an object array of parameters to one device or to
 * all devices of a company. Only some members give the cancellation token a default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.DeviceManagement.Abstractions.Models;

// ReSharper disable once CheckNamespace
namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IDeviceClient
    {
        /// <summary>
        /// Every filter is nullable and defaults to null, so callers can name only the ones they
        /// need; results come wrapped in a QueryList.
        /// </summary>
        Task<QueryList<DeviceDto>> GetDevicesAsync(int? startIndex = null,
                                                   int? endIndex   = null,
                                                   string sort     = null,
                                                   string search   = null,
                                                   Guid? groupId   = null,
                                                   Guid? companyId = null,
                                                   CancellationToken cancellationToken = default(CancellationToken));

        Task<DeviceDto> GetDeviceAsync(Guid deviceId, CancellationToken cancellationToken = default(CancellationToken));

        Task<DeviceTimeZoneDto> GetDeviceTimeZone(Guid deviceId, CancellationToken cancellationToken);

        Task<DeviceTimeZoneDto[]> GetDevicesTimeZones(Guid[] devicesIds, CancellationToken cancellationToken);

        /// <summary>
        /// Returns the new device's id as a string, and DeleteDeviceAsync also takes a string id,
        /// while the other members use Guid.
        /// </summary>
        Task<string> CreateDeviceAsync(DeviceModel model, CancellationToken cancellationToken = default(CancellationToken));

        Task UpdateDeviceAsync(DeviceModel model, CancellationToken cancellationToken = default(CancellationToken));

        Task UpdateDeviceLicense(Guid deviceId, Guid? licenseId, CancellationToken cancellationToken = default(CancellationToken));

        Task DeleteDeviceAsync(string deviceId, CancellationToken cancellationToken = default(CancellationToken));

        Task<Guid[]> GetDevicesIdsWithVariable(string name, string pluginName, string value, bool useContains, bool checkEncodedValue, CancellationToken cancellationToken);

        /// <summary>
        /// Parameters are an object array, so this signature does not check their count or types
        /// against the method name.
        /// </summary>
        Task SendMessageToDevice(Guid deviceId, string method, object[] parameters, CancellationToken cancellationToken);

        Task SendMessageToCompanyDevices(Guid companyId, string method, object[] parameters, CancellationToken cancellationToken);

        Task<LicenseDevicesCount[]> GetDevicesCountWithLicenses(Guid[] licensesIds, Guid? excludeDevice, CancellationToken cancellationToken);

        Task<DeviceStatusDto[]> GetDevicesStatuses(Guid[] devicesIds, CancellationToken cancellationToken);
        
        Task<ObjectIdWithName[]> GetNames(Guid[] ids, Guid? companyId, CancellationToken cancellationToken);
        
        Task<DeviceNameWithGroupDto[]> GetNamesWithGroups(Guid[] ids, CancellationToken cancellationToken);

        Task<DeviceInfoDto> GetDeviceInfo(Guid deviceId, CancellationToken cancellationToken);

        Task<QueryList<DeviceVariableDto>> GetDeviceVariables(Guid deviceId, string pluginName, string name, CancellationToken cancellationToken);
    }
}
