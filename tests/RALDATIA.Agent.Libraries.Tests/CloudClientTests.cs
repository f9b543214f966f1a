using System.Collections.Concurrent;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using GalraNo.FileStorage.Abstractions.Models;
using PubSub;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

public class CloudClientTests
{
    [Fact]
    public async Task DeviceManagementClient_ReadsVariables_WithDeviceToken_FromUrlsInSettings()
    {
        using var platform = new Platform();
        await platform.Post("device-management/deviceVariables", new
        {
            deviceId = platform.DeviceId,
            name = "room_ID",
            pluginName = "roomBooking",
            type = (int)DeviceVariableType.String,
            values = new Dictionary<string, object> { ["en"] = "R-101" },
        });

        var client = new GalraNoDeviceManagementClient(platform.UrlHelper, null, platform.Device);
        var variables = await client.GetDeviceVariables();

        Assert.Equal(platform.BaseUrl + "device-management", client.GalraNoClient.BaseUrl);
        var variable = Assert.Single(variables);
        Assert.Equal("room_ID", variable.Name);
        Assert.Equal("R-101", variable.Values["en"].ToString());
    }

    [Fact]
    public async Task FailedRequests_QueuedWhileOffline_AreStored_AndReplayedAfterRestart()
    {
        using var platform = new Platform();
        var offline = Fake<ICommunicationDataProvider>.Create(v =>
        {
            v["DeviceId"] = platform.DeviceId;
            v["AccessToken"] = "device-token";
        });
        var queue = new FailedRequestsService(offline, platform.Settings);
        var client = new GalraNoDeviceManagementClient(platform.UrlHelper, queue, offline);
        var path = FailedRequestsService.GetDataFilePath();

        await client.SendHeartBeat(new DeviceStateInfo { DeviceId = platform.DeviceId });
        var stored = await File.ReadAllTextAsync(path);

        var restarted = new FailedRequestsService(platform.Device, platform.Settings);
        restarted.ReadStoredData();
        restarted.Start();
        HttpStatusCode state;
        try
        {
            var until = DateTime.UtcNow.AddSeconds(30);
            do
            {
                await Task.Delay(100);
                state = (await platform.Admin.GetAsync($"device-management/deviceStates/{platform.DeviceId}")).StatusCode;
            }
            while ((state != HttpStatusCode.OK || File.ReadAllText(path).Trim() != "[]") && DateTime.UtcNow < until);
        }
        finally
        {
            restarted.Shutdown();
        }

        Assert.Contains($"{platform.BaseUrl}device-management/devices/{platform.DeviceId}/states", stored);
        Assert.Equal(HttpStatusCode.OK, state);
        Assert.Equal("[]", File.ReadAllText(path).Trim());
        File.Delete(path);
    }

    [Fact]
    public async Task ManualProxyFromSettings_CarriesPlatformCalls_WithProxyCredentials()
    {
        using var platform = new Platform();
        await platform.Post("device-management/deviceVariables", new { deviceId = platform.DeviceId, name = "room_ID" });
        var seen = new ConcurrentQueue<string>();
        // A forward proxy that asks for Basic credentials, then passes the request on to the platform.
        await using var proxy = await LocalServer.Start(app => app.Run(async context =>
        {
            string credentials = context.Request.Headers["Proxy-Authorization"];
            seen.Enqueue($"{credentials} {context.Request.Host}{context.Request.Path}");
            if (credentials != "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("px:pw")))
            {
                context.Response.StatusCode = StatusCodes.Status407ProxyAuthenticationRequired;
                context.Response.Headers["Proxy-Authenticate"] = "Basic realm=\"proxy\"";
                return;
            }

            using var forward = new HttpRequestMessage(HttpMethod.Get, platform.BaseUrl + context.Request.Path.Value!.TrimStart('/'));
            forward.Headers.TryAddWithoutValidation("Authorization", (string)context.Request.Headers.Authorization);
            using var answer = await platform.Admin.SendAsync(forward);
            context.Response.StatusCode = (int)answer.StatusCode;
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(await answer.Content.ReadAsStringAsync());
        }));
        platform.Settings.SetValue("GalraNoClient.BaseUrl", "http://platform.test/");
        platform.Settings.SetValue("Application.ProxyAddress", proxy.Url);
        platform.Settings.SetValue("Application.ProxyUser", "px");
        platform.Settings.SetValue("Application.ProxyPassword", "pw");
        platform.Settings.SetValue("Application.UseSystemProxy", false);
        try
        {
            await GalraNoHttpClient.CalculateAndCheckProxy(platform.Settings);
            var client = new GalraNoDeviceManagementClient(new GalraNoUrlHelper(platform.Settings), null, platform.Device);
            var variables = await client.GetDeviceVariables();

            Assert.Equal("room_ID", Assert.Single(variables).Name);
            Assert.Contains($"Basic cHg6cHc= platform.test/device-management/devices/{platform.DeviceId}/variables", seen);
        }
        finally
        {
            platform.Settings.SetValue("Application.ProxyAddress", string.Empty);
            await GalraNoHttpClient.CalculateAndCheckProxy(platform.Settings);
        }
    }

    [Fact]
    public async Task DownloadQueue_FetchesFileInCheckedParts_ReportingProgress()
    {
        using var platform = new Platform();
        var content = Enumerable.Range(1, 10).Select(i => (byte)i).ToArray();
        var created = await platform.Admin.PostAsJsonAsync("file-storage/Files", new { name = "clip.bin", contentLength = content.Length });
        var fileId = await created.Content.ReadFromJsonAsync<Guid>();
        foreach (var (from, to) in new[] { (0, 5), (6, 9) })
        {
            var chunk = new ByteArrayContent(content[from..(to + 1)]);
            chunk.Headers.ContentRange = new ContentRangeHeaderValue(from, to, content.Length);
            (await platform.Admin.PutAsync($"file-storage/Files/{fileId}/upload", chunk)).EnsureSuccessStatusCode();
        }

        // An absolute service URL in the settings is used as it is, whatever the base URL.
        platform.Settings.SetValue("GalraNoClient.FileStorageUrl", platform.BaseUrl + "file-storage");
        platform.Settings.SetValue("GalraNoClient.BaseUrl", "http://platform.test/");
        FilesHelper.FilesFolderPath = Directory.CreateTempSubdirectory().FullName;
        var queue = new DownloadQueue(Fake<IDeviceInfoProvider>.Create(_ => { }), Fake<ICleanupService>.Create(_ => { }));
        var progress = new ConcurrentQueue<(int, int)>();
        queue.DownloadProgressChanged += (_, e) => progress.Enqueue((e.Maximum, e.Value));
        var files = Fake<IFilesRepository>.Create(v => v["UpdateFileMetadata"] =
            (Func<string, string, Guid, FileDto, CancellationToken, Task<FileDto>>)((_, _, _, dto, _) => Task.FromResult(dto)));
        using var service = new DownloadService(platform.UrlHelper, Fake<IProjectsManagementClient>.Create(_ => { }), Fake<IHealthService>.Create(_ => { }),
            Fake<IPlaylistsRepository>.Create(_ => { }), Fake<IShowBoardsRepository>.Create(_ => { }), Fake<IProjectsRepository>.Create(_ => { }),
            Fake<ICleanupService>.Create(_ => { }), queue, Fake<IWayFindingRepository>.Create(_ => { }), Fake<IWayFindingsClient>.Create(_ => { }),
            new GalraNoFileStorageClient(platform.UrlHelper, platform.Device, null), new Publisher(new Hub()), new HttpClientImplementation(),
            files, Fake<IFoldersRepository>.Create(_ => { }), null);
        var downloaded = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        queue.AddFilesToDownloadQueue([fileId], downloaded.SetResult);
        await downloaded.Task.WaitAsync(TimeSpan.FromSeconds(30));

        Assert.Equal(content, await File.ReadAllBytesAsync(FilesHelper.GetFilePath(FilesHelper.FilesFolderPath, fileId.ToString())));
        Assert.Contains((3, 3), progress);
        Directory.Delete(FilesHelper.FilesFolderPath, true);
    }

    [Fact]
    public void DownloadQueue_AFileAlreadyWaiting_StillRunsTheCallback()
    {
        var queue = new DownloadQueue(Fake<IDeviceInfoProvider>.Create(_ => { }), Fake<ICleanupService>.Create(_ => { }));
        var fileId = Guid.NewGuid();
        var downloaded = false;

        queue.CheckAndAddFileToDownloadQueue(fileId);
        queue.AddFilesToDownloadQueue([fileId], () => downloaded = true);
        // As DownloadService works the queue: each item's callback runs once the item is downloaded.
        while (queue.TryDequeue(out var item))
            item.DownloadedAction?.Invoke();

        Assert.True(downloaded);
    }
}
