/*
 * Wraps the device-management REST endpoints the agent calls: logs, heartbeats, runtime and
 * settings info, screenshots, configuration, variables, hardware, tokens, activation, content play
 * history, package releases and error reports. Every request goes through the one GalraNoClient
 * built in the constructor, and many paths are built from "devices" plus the device id read from
 * ICommunicationDataProvider at call time. Logs, heartbeats, play history and error reports use
 * the client's RepeatIfFailed helpers. The other calls use Flurl directly, so a non-success status
 * throws to the caller. RefreshTokens and ConfirmActivation instead turn chosen error statuses
 * into a null or an OperationResult.
 */
using System.Net;
using System.Net.Http;
using Flurl.Http;
using RALDATIA.Agent.GalraNoClient.Dtos;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Models;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.UserManagement.Models;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Client for the device-management service. Every call goes through one GalraNoClient, whose
/// not-activated callback is forwarded to DeviceNotActivated.
/// </summary>
public class GalraNoDeviceManagementClient : IDeviceManagementClient
{
    public const string TestConnectionName = "TestConnection";
    /// <summary>
    /// Shared by SendStartPlaying, SendPlaying and SendStopPlaying, which all write content-history
    /// records to this one controller path.
    /// </summary>
    private const string DeviceContentHistoriesController = "DeviceContentHistories";
    /// <summary>
    /// Read on each call rather than cached, so DeviceId in paths and history records is whatever
    /// the provider returns at that moment.
    /// </summary>
    private readonly ICommunicationDataProvider _communicationDataProvider;

    public GalraNoDeviceManagementClient(GalraNoUrlHelper galraNoUrlHelper, IFailedRequestsService failedRequestsService,
        ICommunicationDataProvider communicationDataProvider)
    {
        _communicationDataProvider = communicationDataProvider;
        // The lambda reads DeviceNotActivated only when the client fires it, so a handler assigned
        // after construction is still reached; with no handler, the null-conditional call does
        // nothing.
        GalraNoClient = new GalraNoClient(galraNoUrlHelper.GetDeviceManagementUrl(), communicationDataProvider, failedRequestsService, () => { DeviceNotActivated?.Invoke(); });
    }

    /// <summary>
    /// Raised both through the GalraNoClient callback and directly by RefreshTokens on one specific
    /// 404 message.
    /// </summary>
    public Action DeviceNotActivated { get; set; }
    /// <summary>
    /// Exposed publicly but owned here: Dispose disposes it.
    /// </summary>
    public GalraNoClient GalraNoClient { get; }

    public async Task SendLogs(DeviceLogModel[] logItems)
    {
        DeviceLogsModel command = new() { Items = logItems };
        // The array is wrapped in a DeviceLogsModel and sent through the repeat helper with its
        // boolean argument set to false.
        await GalraNoClient.PostJsonRepeatIfFailed(command, false, "devices", _communicationDataProvider.DeviceId, "logs");
    }

    public async Task<DeviceConfigurationDto> GetDeviceConfiguration()
    {
        // The response is awaited first and then wrapped in Task.FromResult, because Flurl's
        // ReceiveJson is an extension on a response task.
        var response = await GalraNoClient.Request("devices", "configuration").GetAsync();
        var dto = await Task.FromResult(response).ReceiveJson<DeviceConfigurationDto>();
        // A missing Settings is replaced by an empty DeviceSettingsDto, so callers can read
        // settings without a null check.
        dto.Settings ??= new DeviceSettingsDto();
        return dto;
    }

    public async Task<Shared.Models.DeviceVariable[]> GetDeviceVariables()
    {
        DeviceVariablesDto deviceVariablesDto = await GalraNoClient.Request("devices", _communicationDataProvider.DeviceId, "variables").GetJsonAsync<DeviceVariablesDto>();
        // Only the DTO's Items are returned, copied into an array.
        return deviceVariablesDto.Items.ToArray();
    }

    public async Task SendHeartBeat(Shared.Models.DeviceStateInfo deviceState)
    {
        // The id in the path comes from deviceState.DeviceId, not from the communication data
        // provider as in the other device calls.
        await GalraNoClient.PostJsonRepeatIfFailed(deviceState, false, "devices", deviceState.DeviceId, "states");
    }

    public async Task SendRuntimeInfo(UpdateDeviceInfoDto deviceInfo)
    {
        // Sent with plain Flurl rather than the repeat helper, so a failed post throws here.
        await GalraNoClient.Request("devices", _communicationDataProvider.DeviceId, "info").PostJsonAsync(deviceInfo);
    }

    public async Task UploadScreenshot(Stream fileStream)
    {
        // Sent as the multipart field "file" with the fixed name screenshot.jpg and a JPEG content
        // type, whatever the stream holds; the stream is not disposed here, so the caller keeps
        // ownership of it.
        await GalraNoClient.Request("devices", _communicationDataProvider.DeviceId, "screenshot").PostMultipartAsync(mp => mp.AddFile("file", fileStream, "screenshot.jpg", "image/jpeg"));
    }

    public async Task<DeviceHardwareDto[]> GetDeviceHardware()
    {
        QueryList<DeviceHardwareDto> deviceVariablesDto = await GalraNoClient.Request("devices", _communicationDataProvider.DeviceId, "hardwares").GetJsonAsync<QueryList<DeviceHardwareDto>>();
        // Only the Items of the returned QueryList are kept, as an array.
        return deviceVariablesDto.Items.ToArray();
    }

    public async Task<Guid> SendStartPlaying(Guid? recId, Guid? parentRecId, Guid contentId, GalraNo.Common.Domain.Enums.ContentType contentType, GalraNo.Common.Domain.Abstractions.Enums.ContentPlayType contentPlayType, DateTime start, GalraNo.Common.Domain.Abstractions.Enums.OrderItemType? orderItemType, Guid? orderItemId)
    {
        // Builds a record with no end time, posts it with the flag true, and returns the Guid the
        // repeat helper yields.
        return await GalraNoClient.PostJsonRepeatIfFailed(CreateDeviceContentHistoryCommand(recId, parentRecId, contentId, contentType, contentPlayType, orderItemType, orderItemId, start), true, DeviceContentHistoriesController);
    }

    public async Task<TokenDto> RequestTokens(Guid deviceId)
    {
        // Uses the deviceId argument rather than the provider's id, so tokens are fetched for
        // whatever id the caller passes.
        return await GalraNoClient.Request("devices", deviceId, "tokens").GetJsonAsync<TokenDto>();
    }

    public async Task<TokenDto> RefreshTokens(string refreshToken)
    {
        // 404 is allowed, so Flurl returns the response instead of throwing; any other non-success
        // status still throws FlurlHttpException.
        IFlurlResponse response = await GalraNoClient.Request("devices", "refresh-token").AllowHttpStatus((int)HttpStatusCode.NotFound).PostJsonAsync(new RefreshTokenModel { RefreshToken = refreshToken });

        if (response.StatusCode == (int)HttpStatusCode.NotFound)
        {
            var result = await Task.FromResult(response).ReceiveJson<ExceptionResult>();
            // Only a message containing both fragments raises DeviceNotActivated; a null body or
            // any other message skips it.
            if (result?.Message?.Contains("DeviceAccessKey: item with Code") == true && result.Message.Contains("not found."))
            {
                DeviceNotActivated?.Invoke();
            }

            // Every 404 yields null, whether or not the callback fired.
            return null;
        }

        return await Task.FromResult(response).ReceiveJson<TokenDto>();
    }

    public async Task<OperationResult<ConfirmActivationResponse>> ConfirmActivation(string activationCode, DeviceHardwareDto[] hardware)
    {
        try
        {
            // 400 is allowed so the server's rejection can be read as a BadRequestResult instead
            // of surfacing as an exception.
            IFlurlResponse response = await GalraNoClient.Request("devices", "confirm-activation-token").AllowHttpStatus((int)HttpStatusCode.BadRequest).PostJsonAsync(new { activationCode, hardware });

            if (response.StatusCode == (int)HttpStatusCode.BadRequest)
            {
                var respObj = await Task.FromResult(response).ReceiveJson<BadRequestResult>();
                // An empty Code falls back to the message text. Example: Code "" with Message
                // "Invalid code" gives a message result, while Code "X1" gives "X1" with
                // CustomErrorCode.
                if (string.IsNullOrEmpty(respObj.Code))
                {
                    return new OperationResult<ConfirmActivationResponse>(respObj.Message);
                }

                return new OperationResult<ConfirmActivationResponse>(respObj.Code, OperationResultCode.CustomErrorCode);
            }

            if (!response.ResponseMessage.IsSuccessStatusCode)
            {
                return new OperationResult<ConfirmActivationResponse>(await response.ResponseMessage.Content.ReadAsStringAsync());
            }

            return new OperationResult<ConfirmActivationResponse>(await Task.FromResult(response).ReceiveJson<ConfirmActivationResponse>());
        }
        catch (Exception e)
        {
            // Errors are mapped in order. No inner exception gives the exception's own message. An
            // inner HttpRequestException, which Flurl wraps for transport failures, gives the
            // connection text plus that inner message. Anything else gives the outer message.
            if (e.InnerException == null)
            {
                return new OperationResult<ConfirmActivationResponse>(e.Message);
            }

            if (e.InnerException is HttpRequestException wre)
            {
                return new OperationResult<ConfirmActivationResponse>("No connection to GalraNo server.\nThe device cannot be activated." + "Check your network connection settings.\n" + $"Original message:{wre.Message}");
            }

            return new OperationResult<ConfirmActivationResponse>(e.Message);
        }
    }

    public async Task SendPlaying(Guid? recId, Guid? parentRecId, Guid contentId, GalraNo.Common.Domain.Enums.ContentType contentType, GalraNo.Common.Domain.Abstractions.Enums.ContentPlayType contentPlayType, DateTime start, DateTime end, GalraNo.Common.Domain.Abstractions.Enums.OrderItemType? orderItemType, Guid? orderItemId)
    {
        // Sends the same record as SendStartPlaying but with the end time filled in, through the
        // overload taking two true flags; nothing is returned.
        await GalraNoClient.PostJsonRepeatIfFailed(CreateDeviceContentHistoryCommand(recId, parentRecId, contentId, contentType, contentPlayType, orderItemType, orderItemId, start, end), true, true, DeviceContentHistoriesController);
    }

    private CreateDeviceContentHistoryDto CreateDeviceContentHistoryCommand(Guid? recId, Guid? parentRecId, Guid contentId, GalraNo.Common.Domain.Enums.ContentType contentType,
        GalraNo.Common.Domain.Abstractions.Enums.ContentPlayType contentPlayType, GalraNo.Common.Domain.Abstractions.Enums.OrderItemType? orderItemType, Guid? orderItemId, DateTime start, DateTime? end = null)
    {
        // end stays null unless passed, which is how SendStartPlaying sends a record without an
        // end time.
        return new CreateDeviceContentHistoryDto
        {
            Id = recId,
            ParentId = parentRecId,
            DeviceId = _communicationDataProvider.DeviceId,
            ContentId = contentId,
            ContentType = contentType,
            ContentPlayType = contentPlayType,
            StartDateTime = start,
            EndDateTime = end,
            OrderItemType = orderItemType,
            OrderItemId = orderItemId
        };
    }

    public async Task SendStopPlaying(Guid historyId, DateTime end)
    {
        // Only the id, as a string, and the end time are sent, as a PUT on the history controller.
        await GalraNoClient.PutJsonRepeatIfFailed(new { Id = historyId.ToString(), EndDateTime = end }, true, DeviceContentHistoriesController);
    }

    public async Task<PackageReleasesDto> GetPackageReleases(string minVersion, Guid packageId, CancellationToken cancellationToken)
    {
        // minVersion is passed through as given; the token cancels the request.
        return await GalraNoClient.Request("PackageReleases").SetQueryParam("minVersion", minVersion)
            .SetQueryParam("packageId", packageId)
            .GetJsonAsync<PackageReleasesDto>(cancellationToken: cancellationToken);
    }

    public async Task SendErrorReport(ErrorReportProperties report)
    {
        // Posted to the ErrorReports controller, outside the devices path, through the repeat
        // helper with the flag true.
        await GalraNoClient.PostJsonRepeatIfFailed(report, true, "ErrorReports");
    }

    public async Task SendSettingsInfo(UpdateDeviceSettingsInfoDto info)
    {
        // Plain Flurl post, so a failure throws to the caller.
        await GalraNoClient.Request("devices", _communicationDataProvider.DeviceId, "settings-info").PostJsonAsync(info);
    }

    public void Dispose()
    {
        // Disposes the client this instance created in its constructor.
        GalraNoClient.Dispose();
    }
}
