/*
 * Wraps the device and device-variable HTTP endpoints behind three client interfaces, all sharing
 * one injected HttpClient and no other state. Each method builds a relative path from the devices
 * or deviceVariables segment and appends query parameters with the AddParameter extensions. It
 * then hands the path to the Get, Find, Post or Put extensions, which return the deserialized
 * result. Calls don't depend on each other, so any order works. Deletes go straight through
 * SendAsync, and the license-count lookup splits its ids into parts through GetDataInPartsHelper.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.Common.Models.Helpers;
using GalraNo.DeviceManagement.Abstractions.Clients;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace GalraNo.DeviceManagement.Client
{
    public sealed class DeviceClient : IDeviceClient, IDeviceAuthClient, IDeviceCurrentUserClient
    {
        private const string DevicesControllerUrl = "devices";
        private static readonly string DeviceVariablesControllerUrl = "deviceVariables";
        private readonly HttpClient _httpClient;

        public DeviceClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<QueryList<DeviceDto>> GetDevicesAsync(int? startIndex = null,
            int? endIndex = null,
            string sort = null,
            string search = null,
            Guid? groupId = null,
            Guid? companyId = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Filters are appended in a fixed order and only when given; for example startIndex 0,
            // endIndex 19 and search "lobby" yield devices with startIndex, endIndex and search,
            // while a null, empty or whitespace sort or search is left off.
            var url = DevicesControllerUrl;
            if (startIndex.HasValue)
            {
                url = url.AddParameter("startIndex", startIndex.Value);
            }

            if (endIndex.HasValue)
            {
                url = url.AddParameter("endIndex", endIndex.Value);
            }

            if (!string.IsNullOrWhiteSpace(sort))
            {
                url = url.AddParameter("sort", sort);
            }

            if (!string.IsNullOrWhiteSpace(search))
            {
                url = url.AddParameter("search", search);
            }

            if (groupId.HasValue)
            {
                url = url.AddParameter("groupId", groupId);
            }

            if (companyId.HasValue)
            {
                url = url.AddParameter("companyId", companyId);
            }

            return await _httpClient.Get<QueryList<DeviceDto>>(url, cancellationToken);
        }

        public async Task<DeviceDto> GetDeviceAsync(Guid deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty id is rejected before any request is made, with ArgumentNullException even
            // though a Guid can't be null, so callers catching by type must expect that one.
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }
            return await _httpClient.Get<DeviceDto>($"{DevicesControllerUrl}/{deviceId}", cancellationToken);
        }

        public async Task<DeviceAuthInfoDto> FindDeviceAuthInfo(Guid deviceId)
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }
            // Unlike the other lookups this goes through Find rather than Get and passes no
            // cancellation token.
            return await _httpClient.Find<DeviceAuthInfoDto>($"{DevicesControllerUrl}/{deviceId}/authInfo");
        }

        public async Task<DeviceTimeZoneDto> GetDeviceTimeZone(Guid deviceId, CancellationToken cancellationToken)
        {
            // No empty-id check is made here; whatever Guid is given goes into the path.
            return await _httpClient.Get<DeviceTimeZoneDto>($"{DevicesControllerUrl}/{deviceId}/timezone", cancellationToken);
        }

        public async Task<DeviceTimeZoneDto[]> GetDevicesTimeZones(Guid[] devicesIds, CancellationToken cancellationToken)
        {
            // All ids go into one request, unlike the license-count lookup, which splits its ids
            // into parts.
            var url = "devices/timezones".AddParameter("ids", devicesIds);
            return await _httpClient.Get<DeviceTimeZoneDto[]>(url, cancellationToken);
        }

        public async Task<string> CreateDeviceAsync(DeviceModel model, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            // A null model is rejected up front; the response body is read as a string.
            return await _httpClient.Post<string>(DevicesControllerUrl, model, cancellationToken);
        }

        public async Task UpdateDeviceAsync(DeviceModel model, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (model == null) throw new ArgumentNullException(nameof(model));
            // The path carries no device id, so the device can only be identified through what the
            // model holds.
            await _httpClient.Put(DevicesControllerUrl, model, cancellationToken);
        }

        public async Task UpdateDeviceLicense(Guid deviceId, Guid? licenseId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null licenseId is still sent, as the request body.
            await _httpClient.Put($"{DevicesControllerUrl}/{deviceId}/license", licenseId, cancellationToken);
        }

        public async Task DeleteDeviceAsync(string deviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null, empty or whitespace id is rejected, since it would leave no id in the path.
            if (string.IsNullOrWhiteSpace(deviceId)) throw new ArgumentNullException(nameof(deviceId));
            using var request = new HttpRequestMessage(HttpMethod.Delete, DevicesControllerUrl + "/" + deviceId);
            // The using declarations dispose request and response; EnsureSuccessStatusCode throws
            // HttpRequestException for any non-success status, which is the only result the caller
            // sees.
            using var response = await _httpClient.SendAsync(request, cancellationToken);
            response.EnsureSuccessStatusCode();
        }

        public async Task<Guid[]> GetDevicesIdsWithVariable(string name, string pluginName, string value, bool useContains, bool checkEncodedValue, CancellationToken cancellationToken)
        {
            // name, value and both flags are always appended, the booleans even when false, while
            // pluginName goes through AddParameterIfDefined.
            var url = (DeviceVariablesControllerUrl + "/device-ids-with-variable")
                .AddParameter("name", name)
                .AddParameter("value", value)
                .AddParameter("useContains", useContains)
                .AddParameter("checkEncodedValue", checkEncodedValue)
                .AddParameterIfDefined("pluginName", pluginName);
            return await _httpClient.Get<Guid[]>(url, cancellationToken);
        }

        public async Task SendMessageToDevice(Guid deviceId, string method, object[] parameters, CancellationToken cancellationToken)
        {
            // The method name and its arguments travel in the body, and the target device only in
            // the path.
            var model = new SendMessageToDeviceModel() {Method = method, Parameters = parameters};
            await _httpClient.Post($"{DevicesControllerUrl}/{deviceId}/SendMessage", model, cancellationToken);
        }

        public async Task SendMessageToCompanyDevices(Guid companyId, string method, object[] parameters, CancellationToken cancellationToken)
        {
            // Here the company id goes in the body rather than the path, so one fixed path serves
            // every company.
            var model = new SendMessageToCompanyDevicesDto() {CompanyId = companyId, Method = method, Parameters = parameters};
            await _httpClient.Post("devices/SendMessageToCompanyDevices", model, cancellationToken);
        }

        public async Task<LicenseDevicesCount[]> GetDevicesCountWithLicenses(Guid[] licensesIds, Guid? excludeDevice, CancellationToken cancellationToken)
        {
            var baseUrl = "devices/CountDevicesCountWithLicenses";
            // baseUrl is finished before splitting, so excludeDevice is in every part's request;
            // strings are immutable, so each lambda call appends its ids to an unchanged baseUrl.
            baseUrl = baseUrl.AddParameterIfDefined("excludeDevice", excludeDevice);
            // GetDataInParts feeds licensesIds to the lambda, which issues one GET for each set of
            // ids it receives, all with the same token.
            return await GetDataInPartsHelper.GetDataInParts(
                licensesIds,
                ids => _httpClient.Get<LicenseDevicesCount[]>(
                    baseUrl.AddParameter("ids", ids), cancellationToken));
        }

        public async Task<DeviceStatusDto[]> GetDevicesStatuses(Guid[] devicesIds, CancellationToken cancellationToken)
        {
            var url = $"devices/statuses".AddParameter("ids", devicesIds);
            return await _httpClient.Get<DeviceStatusDto[]>(url, cancellationToken);
        }

        public async Task<ObjectIdWithName[]> GetNames(Guid[] ids, Guid? companyId, CancellationToken cancellationToken)
        {
            // ids is always appended, while companyId goes through AddParameterIfDefined.
            var url = "devices/names".AddParameter("ids", ids)
                .AddParameterIfDefined("companyId", companyId);
            return await _httpClient.Get<ObjectIdWithName[]>(url, cancellationToken);
        }

        public async Task<DeviceNameWithGroupDto[]> GetNamesWithGroups(Guid[] ids, CancellationToken cancellationToken)
        {
            var url = "devices/namesWithGroup".AddParameter("ids", ids);
            return await _httpClient.Get<DeviceNameWithGroupDto[]>(url, cancellationToken);
        }

        public async Task<DeviceInfoDto> GetDeviceInfo(Guid deviceId, CancellationToken cancellationToken)
        {
            // Same empty-id guard as GetDeviceAsync, run before any request.
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(deviceId));
            }
            return await _httpClient.Get<DeviceInfoDto>($"{DevicesControllerUrl}/{deviceId}/info", cancellationToken);
        }

        public async Task<QueryList<DeviceVariableDto>> GetDeviceVariables(
            Guid deviceId,
            string pluginName,
            string name,
            CancellationToken cancellationToken)
        {
            // fillValuesStrings is always sent as false; pluginName and name are optional filters.
            var url = DeviceVariablesControllerUrl
                .AddParameter("deviceId", deviceId)
                .AddParameter("fillValuesStrings", false)
                .AddParameterIfDefined("pluginName", pluginName)
                .AddParameterIfDefined("name", name);
            return await _httpClient.Get<QueryList<DeviceVariableDto>>(url, cancellationToken);
        }

        public async Task<QueryList<DeviceLogDto>> GetDeviceLogs(
            Guid? deviceId,
            LogType[] logTypes,
            DeviceLogEventId[] eventIds,
            bool onlyWithEventId,
            DateTime? from,
            DateTime? to,
            int? startIndex,
            int? endIndex,
            string sort,
            CancellationToken cancellationToken)
        {
            // Only onlyWithEventId is appended unconditionally; the enum arrays pass through
            // ToValues first, so an empty array is handed on as null, just like a missing one.
            var url = "devices/logs"
                .AddParameterIfDefined("deviceId", deviceId)
                .AddParameter("onlyWithEventId", onlyWithEventId)
                .AddParameterIfDefined("from", from)
                .AddParameterIfDefined("to", to)
                .AddParameterIfDefined("startIndex", startIndex)
                .AddParameterIfDefined("endIndex", endIndex)
                .AddParameterIfDefined("sort", sort)
                .AddParameterIfDefined("logType", ToValues(logTypes))
                .AddParameterIfDefined("eventId", ToValues(eventIds));
            return await _httpClient.Get<QueryList<DeviceLogDto>>(url, cancellationToken);
        }

        /// <summary>
        /// Returns null for a null or empty array so both count as absent; otherwise each element
        /// becomes its ToString text, which for an enum is the member name, or the number when no
        /// member has that value.
        /// </summary>
        static string[] ToValues<T>(T[] values)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }
            return Array.ConvertAll(values, value => value.ToString());
        }
    }
}
