using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Nodes;
using GalraNo.Common.Domain.Enums;
using GalraNo.ProjectManagement.Abstractions.Models;
using GalraNo.ScheduleManagement.Abstractions.Models;
using GalraNo.WayFinding.Abstractions.Models;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.HostedServices;
using RALDATIA.Agent.Shared.Interfaces;
using Unity;
using Xunit;

namespace RALDATIA.Agent.Web.Tests;

/// <summary>
/// The online agent and the platform stand-in's content areas (file-storage, schedule-management,
/// project-management, way-finding) and push channel, as the agent's own start joins them.
/// </summary>
[Collection(nameof(OnlineAgentHost))]
public class PlatformContentTests(OnlineAgentHost agent) : IAsyncLifetime
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
    private readonly HttpClient _platform = new() { BaseAddress = new Uri(agent.PlatformUrl) };
    private readonly DeviceManagementClientSignalRHostedService _service =
        agent.App.Services.GetServices<IHostedService>().OfType<DeviceManagementClientSignalRHostedService>().Single();

    public Task InitializeAsync() => AgentHostExtensions.Until(() => _service.HubConnection?.State == HubConnectionState.Connected);

    public Task DisposeAsync()
    {
        _platform.Dispose();
        return Task.CompletedTask;
    }

    private Task Push(string method, params object[] args) => _platform.PostAsJsonAsync("device-management/test/push/" + method, args);

    private async Task<Guid> Add(string url, object body) =>
        await (await _platform.PostAsJsonAsync(url, body)).EnsureSuccessStatusCode().Content.ReadFromJsonAsync<Guid>();

    private Task<Guid> StoredFile(string name, string content) => Add("file-storage/Files/createAndUpload",
        new { name, contentType = "application/json", content = Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) });

    /// <summary>Publishes the device's schedule with the contents, playing now, and lets the agent read it.</summary>
    private async Task Schedule(params (ContentType Type, Guid Id)[] contents)
    {
        var items = contents.Select(c => new PublishedScheduleItemDto
        {
            Id = Guid.NewGuid(), ContentType = c.Type, ContentId = c.Id, StartDateTime = DateTime.UtcNow.AddDays(-1), EndDateTime = DateTime.UtcNow.AddDays(1),
        });
        (await _platform.PutAsJsonAsync($"schedule-management/schedules/{agent.DeviceId}",
            new { deviceId = agent.DeviceId, scheduleItems = items })).EnsureSuccessStatusCode();
        await agent.Container.Resolve<IDeviceInfoProvider>().UpdateSchedule();
    }

    /// <summary>Completes when the agent's download service reports the content stored.</summary>
    private Task Downloaded(ContentType type, Guid id)
    {
        var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        agent.Container.Resolve<IDownloadService>().ContentUpdated += (_, e) =>
        {
            if (e.ContentType == type && e.ContentId == id) done.TrySetResult();
        };
        return done.Task.WaitAsync(Timeout);
    }

    [Fact]
    public async Task TheAgentsAnswerOnThePushChannel_IsKeptForTheWaitingRequest()
    {
        var requestId = Guid.NewGuid();

        await Push("IsContentPreviewPlaying", ContentType.Playlist, Guid.NewGuid(), requestId);

        await AgentHostExtensions.Until(() => _platform.GetAsync($"device-management/hubResults/{requestId}").Result.IsSuccessStatusCode);
        var answer = await _platform.GetFromJsonAsync<JsonObject>($"device-management/hubResults/{requestId}");
        Assert.False((bool)answer!["result"]!);
    }

    [Fact]
    public async Task FilePreview_ComesThroughTheAgentsFilesRoute()
    {
        var fileId = await StoredFile("poster.json", "{\"poster\":true}");
        var downloaded = Downloaded(ContentType.File, fileId);
        await agent.Call($"POST api/Files/load [\"{fileId}\"]");
        await downloaded;

        Assert.Equal((200, "{\"poster\":true}"), await agent.Call($"GET api/Files/{fileId}/preview/download"));
    }

    [Fact]
    public async Task PriorityContentForTheDevice_ReachesTheAgent()
    {
        var contentId = Guid.NewGuid();
        await Add("schedule-management/PriorityContent", new { deviceId = agent.DeviceId, contentId, contentType = ContentType.Playlist, allowClosing = true });
        await Add("schedule-management/PriorityContent", new { deviceId = Guid.NewGuid(), contentId = Guid.NewGuid(), contentType = ContentType.Playlist });

        await agent.Container.Resolve<IDeviceInfoProvider>().UpdateSchedule();

        Assert.Equal(contentId, Assert.Single(agent.Container.Resolve<IDeviceInfoProvider>().PriorityContent).ContentId);
    }

    [Fact]
    public async Task ProjectAndPlaylist_PublishedWithTheContentPublishedPush_AreDownloaded()
    {
        var projectFile = await StoredFile("data.json", "[1,2,3]");
        var playlistFile = await StoredFile("slide.json", "{\"slide\":1}");
        var project = new PublishedProjectDto
        {
            Id = Guid.NewGuid(), ConfigId = await StoredFile("config.json", "{\"pages\":[]}"), PublishedDate = DateTime.UtcNow, Files = [projectFile],
        };
        var playlist = new PublishedPlaylistDto
        {
            Id = Guid.NewGuid(), DisplayTime = 5000,
            Items = [new PublishedPlaylistItemDto { Id = Guid.NewGuid(), Order = 1, ContentType = ContentType.File, ContentId = playlistFile }],
        };
        await Add("project-management/projects", project);
        await Add("project-management/playlists", playlist);
        await Schedule((ContentType.Project, project.Id), (ContentType.Playlist, playlist.Id));
        var downloaded = Task.WhenAll(Downloaded(ContentType.Project, project.Id), Downloaded(ContentType.Playlist, playlist.Id));

        await Push("ContentPublished", ContentType.Project, project.Id);
        await Push("ContentPublished", ContentType.Playlist, playlist.Id);
        await downloaded;

        Assert.Single(FilesHelper.GetExistProjectConfigs(project.Id));
        Assert.NotEmpty(Directory.GetFiles(FilesHelper.PlaylistsFolderPath, playlist.Id + "*"));
        Assert.All([projectFile, playlistFile], id => Assert.True(File.Exists(FilesHelper.GetFilePath(FilesHelper.FilesFolderPath, id.ToString()))));
    }

    [Fact]
    public async Task ProjectConfigAndWayFindingRoutes_AnswerTheDownloadedProject()
    {
        var wayFinding = new PublishedWayFindingDto
        {
            Id = Guid.NewGuid(), Name = "Campus", ModifiedDate = DateTime.UtcNow,
            Floors = [new FloorInListForBuilderDto { Id = Guid.NewGuid(), Name = "Ground floor" }], Categories = [],
        };
        var project = new PublishedProjectDto
        {
            Id = Guid.NewGuid(), ConfigId = await StoredFile("config.json", "{\"start\":\"lobby\"}"), PublishedDate = DateTime.UtcNow,
            WayFindingsIds = [wayFinding.Id],
        };
        await Add("way-finding/WayFinding", wayFinding);
        await Add("project-management/projects", project);
        await Schedule((ContentType.Project, project.Id));
        var downloaded = Downloaded(ContentType.Project, project.Id);

        await Push("ContentPublished", ContentType.Project, project.Id);
        await downloaded;

        Assert.Equal((200, "{\"start\":\"lobby\"}"), await agent.Call($"GET api/Projects/{project.Id}/config"));
        var (status, floors) = await agent.Call($"GET api/WayFinding/{wayFinding.Id}/floorsForBuilder");
        Assert.Equal(200, status);
        Assert.Equal("Ground floor", (string)JsonNode.Parse(floors)![0]!["name"]);
    }
}
