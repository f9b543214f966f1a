using System.Net.Http.Json;
using System.Text.Json.Nodes;
using GalraNo.UserManagement.Client;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNoServer;
using RALDATIA.WebApi.Abstractions;
using RALDATIA.WebApi.Application.CallLogs;
using Xunit;

namespace RALDATIA.Emulators.Tests;

/// <summary>
/// 100's CallLogsManager sends each step of a call to the platform's call-log
/// routes (stubs/GalraNoServer in-process on 127.0.0.1, port 0).
/// </summary>
public class CallLogsTests
{
    [Fact]
    public async Task CallLogsManager_CallStepsReachThePlatformCallLog()
    {
        var baseUrl = GalraNoServerHost.Start(0);
        using var http = new HttpClient { BaseAddress = new Uri(baseUrl + "user-management/") };
        var manager = new CallLogsManager(new CallLogsClient(http));
        var none = CancellationToken.None;

        var id = await manager.CreateCallLog(new CreateCallLogRequest { Status = CallStatus.Pending, CallerDisplayName = "Visitor" }, none);
        var callId = Guid.NewGuid();
        await manager.CallInitiated(id, callId, none);
        Assert.Equal(callId.ToString(), (await CallLog()).Value["callId"]!.GetValue<string>());
        await manager.CallConnected(id, "ext-1", none);
        Assert.Equal("ext-1", (await CallLog()).Value["externalCallId"]!.GetValue<string>());
        await manager.CallCompleted(id, "Reception", none);
        Assert.Equal((int)CallStatus.Completed, (await CallLog()).Status);
        await manager.CallFailed(id, 486, "Busy here", none);
        Assert.Equal(((int)CallStatus.Failed, 486), ((await CallLog()).Status, (await CallLog()).Value["callEndReasonCode"]!.GetValue<int>()));
        await manager.CallCancelled(id, CallStatus.Declined, none);
        Assert.Equal((int)CallStatus.Declined, (await CallLog()).Status);
        GalraNoServerHost.StopAll();

        async Task<(int Status, JsonObject Value)> CallLog()
        {
            var item = (await http.GetFromJsonAsync<JsonObject>($"call-logs/{id}"))!;
            return (item["status"]!.GetValue<int>(), item);
        }
    }
}
