/*
 * Loads the device's published schedule and its priority content from the schedule-management
 * service. GetSchedule reads schedules/published/{deviceId}, converts each item to the agent's
 * ScheduleItem with AutoMapper, and returns every outcome, including failures, as an
 * OperationResult instead of throwing. GetPriorityContent is a plain GET whose errors propagate to
 * the caller. The owned GalraNoClient forwards its not-activated callback to DeviceNotActivated.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using AutoMapper;
using Flurl.Http;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Extensions;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using GalraNo.Common.Client.Extensions;
using GalraNo.ScheduleManagement.Abstractions.Models;
using GalraNo.ScheduleManagement.Models;
using NLog;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Client for the schedule-management service. It owns its GalraNoClient and forwards that client's
/// not-activated callback to DeviceNotActivated.
/// </summary>
public class GalraNoScheduleManagementClient : IScheduleManagementClient
{
    private const string SchedulesController = "schedules";
    private const string PriorityContentController = "PriorityContent";
    private readonly ICommunicationDataProvider _communicationDataProvider;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Converts the service's schedule item DTOs into the agent's ScheduleItem model.
    /// </summary>
    private readonly IMapper _mapper;

    public GalraNoScheduleManagementClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService, IMapper mapper)
    {
        _communicationDataProvider = communicationDataProvider;
        _mapper = mapper;
        // The lambda reads DeviceNotActivated each time it runs, so a handler assigned after
        // construction still gets the call.
        GalraNoClient = new GalraNoClient(galraNoUrlHelper.GetScheduleManagementUrl(), _communicationDataProvider, failedRequestsService, () => { DeviceNotActivated?.Invoke(); });
    }

    public Action DeviceNotActivated { get; set; }
    public GalraNoClient GalraNoClient { get; }

    public async Task<OperationResult<Schedule>> GetSchedule()
    {
        try
        {
            // 404 is allowed so a device with no schedule gets a response here instead of an
            // exception.
            var scheduleMessage = await GalraNoClient.Request(SchedulesController, "published", _communicationDataProvider.DeviceId).AllowHttpStatus((int)HttpStatusCode.NotFound).GetAsync();

            // Any non-success reply, such as the allowed 404, gives a null schedule with the
            // not-assigned message.
            if (!scheduleMessage.ResponseMessage.IsSuccessStatusCode)
            {
                return new OperationResult<Schedule>(null, "Schedule is not assigned");
            }

            var schedule = await Task.FromResult(scheduleMessage).ReceiveJson<PublishedScheduleDto>();

            // A successful reply whose body deserializes to null is reported as not published,
            // separately from the 404 case.
            if (schedule == null)
            {
                return new OperationResult<Schedule>(null, "Schedule is not published");
            }

            // Each DTO item is mapped one by one, while ScreenSaver is copied across unchanged.
            ScheduleItem[] items = schedule.ScheduleItems.Select(i => _mapper.Map<ScheduleItem>(i)).ToArray();
            return new OperationResult<Schedule>(new Schedule { ScreenSaver = schedule.ScreenSaver, ScheduleItems = items});
        }
        catch (Exception e)
        {
            // Any exception from the request, deserialization or mapping is logged with its
            // exception and returned as an error result, so this method does not rethrow it.
            _logger.Error(e, "Error getting Schedule: " + e.Message);
            return new OperationResult<Schedule>(e.Message);
        }
    }

    public async Task<GalraNo.ScheduleManagement.Abstractions.Models.PriorityContentForDeviceDto[]> GetPriorityContent()
    {
        // No device id in the path and no cancellation token; Flurl exceptions reach the caller.
        return await GalraNoClient.Request(PriorityContentController, "for-device").GetJsonAsync<GalraNo.ScheduleManagement.Abstractions.Models.PriorityContentForDeviceDto[]>();
    }

    public void Dispose()
    {
        // Disposes the client this instance created.
        GalraNoClient.Dispose();
    }
}
