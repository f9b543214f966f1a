/*
 * Covers the events API: listing and looking up events, managing event visitors, invitations,
 * check-in and check-out, assets, and a CSV-style download stream. Each method builds a relative
 * URL from ControllerUrl or a literal "Events/..." path, adds query parameters with the GalraNo
 * URL helpers, and sends it with the Get, Post, Put or Delete extensions on the injected
 * HttpClient. Bodies are DTOs built from the method's arguments. GetEventVisitorsByPin checks its
 * arguments before sending. DownloadVisitsAsStream uses HttpClient directly so it can stream the
 * response. The only shared state is the client.
 */
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models;
using GalraNo.Common.Models.Dto;
using GalraNo.EventsManagement.Abstractions.Clients;
using GalraNo.EventsManagement.Abstractions.Enums;
using GalraNo.EventsManagement.Abstractions.Models;
using GalraNo.EventsManagement.Domain.Shared.Enums;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.Common.Domain.Abstractions.Models;

namespace GalraNo.EventsManagement.Client;

public class EventsClient : IEventsApiKeyClient, IEventsClient
{
    private readonly HttpClient _httpClient;

    private const string ControllerUrl = "Events";

    public EventsClient(HttpClient httpClient) => _httpClient = httpClient;

    public async Task<QueryList<EventForListDto>> GetEvents(
       PageQuery pageQuery,
       Guid? visitorId,
       bool includeVisitors,
       bool includeEventAssets,
       CancellationToken cancellationToken)
    {
        // The visitor filter is sent under the key "visitors.Id". Paging and filter values are
        // taken from pageQuery, and every parameter goes through the IfDefined helper.
        var url = ControllerUrl
            .AddParameterIfDefined("visitors.Id", visitorId)
            .AddParameterIfDefined("startIndex", pageQuery.StartIndex)
            .AddParameterIfDefined("endIndex", pageQuery.EndIndex)
            .AddParameterIfDefined("filter", pageQuery.Filter)
            .AddParameterIfDefined(nameof(includeVisitors), includeVisitors)
            .AddParameterIfDefined(nameof(includeEventAssets), includeEventAssets);
        
        return await _httpClient.Get<QueryList<EventForListDto>>(url, cancellationToken);
    }

    public async Task<Guid[]> GetEventsIds(string filter, Guid? visitorId, DateTime? eventStart, DateTime? eventEnd, CancellationToken cancellationToken)
    {
        // Member access binds before +, so the parameter chain runs on the "/ids" literal alone,
        // and ControllerUrl is then prefixed to its result.
        var url = ControllerUrl + "/ids"
                                  .AddParameterIfDefined("filter", filter)
                                  .AddParameterIfDefined("visitors.Id", visitorId)
                                  .AddParameterIfDefined("eventStart", eventStart)
                                  .AddParameterIfDefined("eventEnd", eventEnd);
        return await _httpClient.Get<Guid[]>(url, cancellationToken);
    }

    public async Task<EventVisitorStatusIdsDto[]> GetEventVisitorsByPin(
        DateTime dateFrom,
        DateTime dateTo,
        string pin,
        EventStatus[]? statuses,
        CancellationToken cancellationToken)
    {
        // Both checks throw ArgumentException before any request is made. A null or empty statuses
        // array is rejected, and so is a null or empty pin.
        if (statuses == null || statuses.Length == 0)
            throw new ArgumentException("Invalid argument: statuses");

        if (string.IsNullOrEmpty(pin))
            throw new ArgumentException("Invalid argument: pin");

        string url = (ControllerUrl + "/visitorsbypin")
                     .AddParameter(nameof(dateFrom), dateFrom)
                     .AddParameter(nameof(dateTo), dateTo)
                     .AddParameter(nameof(pin), pin)
                     .AddParameter("eventStatuses", statuses.Select(s => s.ToString()).ToArray().JoinValues());

        return await _httpClient.Get<EventVisitorStatusIdsDto[]>(url, cancellationToken);
    }
    
    public async Task<EventDto> GetEvent(Guid id, bool includeDeleted, CancellationToken cancellationToken)
    {
        // includeDeleted is always sent, whether it is true or false.
        var url = ($"{ControllerUrl}/{id}").AddParameter(nameof(includeDeleted), includeDeleted);
        return await _httpClient.Get<EventDto>(url, cancellationToken);
    }

    public async Task<QueryList<EventVisitorDto>> GetEventVisitors(Guid id, bool fillCardsIds, CancellationToken cancellationToken)
    {
        // fillCardsIds is always added to the query, whatever its value.
        string url = ($"{ControllerUrl}/{id}/visitors").AddParameter(nameof(fillCardsIds), fillCardsIds);
        return await _httpClient.Get<QueryList<EventVisitorDto>>(url, cancellationToken);
    }
    
    public async Task<EventAndVisitorDto> GetEventAndVisitorByCode(CheckInType type, string code, bool view, CancellationToken cancellationToken)
    {
        // type is always added, while code and view go through the IfDefined helper.
        var url = (ControllerUrl + "/event-visitor")
            .AddParameter(nameof(type), type)
            .AddParameterIfDefined(nameof(code), code)
            .AddParameterIfDefined(nameof(view), view);
        
        return await _httpClient.Get<EventAndVisitorDto>(url, cancellationToken);
    }

    public async Task DeleteEventVisitors(Guid eventId, Guid[] visitorsIds, CancellationToken cancellationToken)
    {
        // The visitor ids go in the DELETE body as an IdsDto, and the event id goes in the path.
        await _httpClient.Delete($"{ControllerUrl}/{eventId}/visitors/ids", new IdsDto { Ids = visitorsIds }, cancellationToken);
    }

    public async Task<AddEventVisitorsResultDto> AddEventVisitors(Guid eventId, Guid[] visitorsIds, bool selfRegistration, CancellationToken cancellationToken)
    {
        // The body carries the visitor ids together with the selfRegistration flag. The server's
        // per-call result comes back as AddEventVisitorsResultDto.
        return await _httpClient.Post<AddEventVisitorsResultDto>($"{ControllerUrl}/{eventId}/visitors", 
            new AddEventVisitorsDto { 
                VisitorsIds = visitorsIds,
                SelfRegistration = selfRegistration
            }, cancellationToken);
    }

    public async Task<Guid> CreateEvent(CreateEventDto data, CancellationToken cancellationToken)
    {
        // The server returns the new event's id.
        return await _httpClient.Post<Guid>(ControllerUrl, data, cancellationToken);
    }

    public async Task UpdateEvent(Guid id, EventProperties data, CancellationToken cancellationToken)
    {
        await _httpClient.Put($"{ControllerUrl}/{id}", data, cancellationToken);
    }

    public async Task DeleteEvent(Guid id, CancellationToken cancellationToken)
    {
        await _httpClient.Delete($"{ControllerUrl}/{id}", cancellationToken);
    }
    
    public async Task SendEventInvitation(Guid eventId, Guid visitorId, bool groupInvitation, CancellationToken cancellationToken)
    {
        // The single visitor is wrapped in a one-element VisitorIds array, so this call always
        // invites exactly one visitor.
        await _httpClient.Post("Events/send-invitation", new SendEventInvitationDto
        {
            EventId = eventId,
            VisitorIds = [visitorId],
            GroupInvitation = groupInvitation
        } , cancellationToken);
    }
    
    public async Task SendOnlineRegistrationConfirmation(Guid eventId, Guid visitorId, CancellationToken cancellationToken)
    {
        // The path is a literal string instead of being built from ControllerUrl.
        await _httpClient.Post("Events/send-online-registration-confirmation", new SendOnlineRegistrationDto
        {
            EventId = eventId,
            VisitorId = visitorId
        }, cancellationToken);
    }
    
    public async Task<CheckInResult> CheckIn(CheckInDataDto data, CancellationToken cancellationToken)
    {
        // Check-in posts a CheckInDataDto, while CheckOut below posts a CheckInOutDataDto.
        return await _httpClient.Post<CheckInResult>("Events/checkIn", data, cancellationToken);
    }

    public async Task<CheckOutResult> CheckOut(CheckInOutDataDto data, CancellationToken cancellationToken)
    {
        return await _httpClient.Post<CheckOutResult>("Events/checkOut", data, cancellationToken);
    }
    
    public async Task<EventVisitorInternalDto> GetEventVisitor(Guid eventId, Guid visitorId, 
                                                               bool includeDeleted,
                                                               CancellationToken cancellationToken)
    {
        // The "/internal" suffix selects the internal visitor DTO. includeDeleted is always added
        // to the query.
        var url = ($"{ControllerUrl}/{eventId}/visitors/{visitorId}/internal").AddParameter(nameof(includeDeleted), includeDeleted);
        return await _httpClient.Get<EventVisitorInternalDto>(url, cancellationToken);
    }
    
    public Task UpdateAsset(Guid id, string key, string value, CancellationToken cancellationToken)
    {
        // key is inserted into the path as given. The value is wrapped in a StringValue body, and
        // the Put task is returned without being awaited.
        var url = $"{ControllerUrl}/{id}/assets/{key}";
        return _httpClient.Put(url, new StringValue(value), cancellationToken);
    }

    public async Task UpdateAssets(Guid id, UpdateAssetDto[] assets, CancellationToken cancellationToken)
    {
        // ToDictionary throws before any request if assets is null, if a key is null, or if two
        // assets share a key. For example, two entries with key "logo" raise ArgumentException.
        var eventAssets = assets.ToDictionary(a => a.Key, a => a.StringValue);
        await _httpClient.Put($"{ControllerUrl}/{id}/assets", new EventAssetsUpdateDto { Assets = eventAssets }, cancellationToken);
    }

    public async Task<Stream> DownloadVisitsAsStream(string culture, string timeZone, string filter, CancellationToken cancellationToken)
    {
        // The method argument timeZone is sent under the lowercase key "timezone".
        var url = $"{ControllerUrl}/download"
            .AddParameterIfDefined("culture", culture)
            .AddParameterIfDefined("timezone", timeZone)
            .AddParameterIfDefined("filter", filter);
    
        // ResponseHeadersRead lets the call return once headers arrive, so the body is streamed
        // instead of buffered. A non-success status then throws HttpRequestException.
        var response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
        response.EnsureSuccessStatusCode();
    
        // The caller receives the live content stream and should dispose it once reading is
        // finished.
        return await response.Content.ReadAsStreamAsync(cancellationToken);
    }

    public Task UpdateEventVisitorsAdditionalInfo(Guid eventId, EventVisitorsAdditionalInfoDto additionalInfoDto, CancellationToken cancellationToken)
    {
        var url = $"{ControllerUrl}/{eventId}/visitors/additional-info";
        // The additional-info DTO is sent as the PUT body without any change.
        return _httpClient.Put(url, additionalInfoDto, cancellationToken);
    }
}
