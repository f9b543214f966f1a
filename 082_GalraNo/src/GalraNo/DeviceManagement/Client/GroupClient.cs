/*
 * Wraps the group HTTP endpoints on one injected HttpClient. Each method builds a path under the
 * groups segment, adds query parameters with the AddParameter extensions and hands it to the Get,
 * Post or Put extensions, while deletes go through SendAsync directly. Name lookups split their
 * ids into parts through GetDataInPartsHelper.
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

namespace GalraNo.DeviceManagement.Client
{
    public class GroupClient : IGroupClient
    {
        private readonly HttpClient _httpClient;

        public GroupClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<QueryList<GroupDto>> GetGroupsAsync(string search = null,
            int? startIndex = null,
            int? endIndex = null,
            Guid? companyId = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = ControllerUrl;
            // startIndex and endIndex go through AddParameter even when null, while companyId and
            // search go through AddParameterIfDefined.
            url = url.AddParameter("startIndex", startIndex);
            url = url.AddParameter("endIndex", endIndex);
            url = url.AddParameterIfDefined("companyId", companyId);
            url = url.AddParameterIfDefined("search", search);
            return await _httpClient.Get<QueryList<GroupDto>>(url, cancellationToken);
        }

        public async Task<GroupDto> GetGroupAsync(Guid groupId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty id is rejected before any request, as in update and delete.
            if (groupId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(groupId));
            }
            return await _httpClient.Get<GroupDto>($"{ControllerUrl}/{groupId}", cancellationToken);
        }

        public async Task<Guid> CreateGroupAsync(GroupModel model, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (model == null) throw new ArgumentNullException(nameof(model));

            // A null model is rejected first; the response body is read as a Guid.
            return await _httpClient.Post<Guid>(ControllerUrl, model, cancellationToken);
        }

        public async Task UpdateGroupAsync(Guid groupId, GroupModel model, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (groupId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(groupId));
            }
            if (model == null) throw new ArgumentNullException(nameof(model));
 
            // The id travels in the path and the changes in the body.
            await _httpClient.Put($"{ControllerUrl}/{groupId}", model, cancellationToken);
        }

        public async Task DeleteGroupAsync(Guid groupId, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (groupId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(groupId));
            }

            using var request = new HttpRequestMessage(HttpMethod.Delete, $"{ControllerUrl}/{groupId}");
            // The using declarations dispose request and response; EnsureSuccessStatusCode throws
            // for any non-success status.
            using var response = await _httpClient.SendAsync(request, cancellationToken);

            response.EnsureSuccessStatusCode();
        }
        public async Task SendMessageToGroupDevices(Guid groupId, string method, object[] parameters, CancellationToken cancellationToken)
        {
            var model = new SendMessageToDeviceModel() {Method = method, Parameters = parameters};
            // Uses the same body type as the single-device send, but the path targets the group's
            // devices, and no empty-id check is made.
            await _httpClient.Post($"{ControllerUrl}/{groupId}/devices/SendMessage", model, cancellationToken);
        }

        public async Task<ObjectIdWithName[]> GetNames(Guid[] ids, Guid? companyId, CancellationToken cancellationToken)
        {
            // companyId is added once to the base path; each set of ids the helper hands to the
            // lambda gets its own GET on an unchanged copy, since strings are immutable.
            var baseUrl = $"{ControllerUrl}/names"
                .AddParameterIfDefined("companyId", companyId);
            return await GetDataInPartsHelper.GetDataInParts(
                ids, 
                @as => _httpClient.Get<ObjectIdWithName[]>(
                    baseUrl.AddParameter("ids", @as), cancellationToken));
        }
        
        /// <summary>
        /// As a static field with an initializer, it is set before any method runs, though it sits
        /// below them.
        /// </summary>
        private static string ControllerUrl = "groups";
    }
}
