using System.Text.Json;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.ProjectManagement.Abstractions.Models;
using PubSub;
using RALDATIA.Agent.Libraries.Tests;
using RALDATIA.Agent.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Services.Implementations;
using Xunit;

namespace RALDATIA.Services.Tests;

/// <summary>115 RALDATIA.Agent.Services: the content repositories, content history and data-source variables.</summary>
public class AgentServicesRepositoriesTests
{
    private class MemoryObjects<T> : IObjectsRepository<T>
    {
        public Dictionary<Guid, string> Files { get; } = new();
        public void StoreToFile(Guid id, T ob) => Files[id] = JsonSerializer.Serialize(ob);
        public T LoadFromFile(Guid id) => Files.TryGetValue(id, out var json) ? JsonSerializer.Deserialize<T>(json) : default;
        public void Delete(Guid id) => Files.Remove(id);
        public Guid[] GetObjectsIds() => Files.Keys.ToArray();
    }

    [Fact]
    public void ProjectsRepository_StoresNewPublications_AndReloadsThemFromTheStore()
    {
        var store = new MemoryObjects<PublishedProjectDto>();
        var folders = Fake<IFoldersRepository>.Create(_ => { });
        var repository = new ProjectsRepository(store, folders);
        var (file, preview) = (Guid.NewGuid(), Guid.NewGuid());
        var project = new PublishedProjectDto { Id = Guid.NewGuid(), PublishedDate = new DateTime(2026, 1, 1), Files = [file], PreviewFileId = preview };

        var stored = repository.Store(project);
        var samePublication = repository.Store(new PublishedProjectDto { Id = project.Id, PublishedDate = project.PublishedDate, Files = [] });
        var reloaded = new ProjectsRepository(store, folders);
        reloaded.Initialize();

        Assert.True(stored);
        Assert.False(samePublication);
        Assert.Equal([file, preview], reloaded.GetFilesIds(project.Id));
        reloaded.Remove(project.Id);
        Assert.Null(reloaded.Get(project.Id));
        Assert.Empty(store.Files);
    }

    [Fact]
    public void ShowBoardsRepository_LeavesOutAShowBoardThatFailsToLoad()
    {
        var store = new MemoryObjects<ShowBoard>();
        var showBoard = new ShowBoard { Id = Guid.NewGuid() };
        store.StoreToFile(showBoard.Id, showBoard);
        store.Files[Guid.NewGuid()] = "null";
        var repository = new ShowBoardsRepository(store);

        repository.Initialize();

        Assert.Equal([showBoard.Id], repository.GetIds());
        // A board without a background colour hashes as it compares.
        Assert.Equal(showBoard.GetHashCode(), repository.Get(showBoard.Id).GetHashCode());
    }

    [Fact]
    public async Task HistoryService_OnlineSendsStartThenStop_OfflineSendsOneRecordAtStop()
    {
        var calls = new List<string>();
        var platformId = Guid.NewGuid();
        var client = Fake<IDeviceManagementClient>.Create(v =>
        {
            v["SendStartPlaying"] = (Func<Guid, Guid?, Guid, ContentType, ContentPlayType, DateTime, OrderItemType?, Guid?, Task<Guid>>)
                ((id, _, _, _, _, _, _, _) => { calls.Add($"start {id}"); return Task.FromResult(platformId); });
            v["SendStopPlaying"] = (Func<Guid, DateTime, Task>)((id, _) => { calls.Add($"stop {id}"); return Task.CompletedTask; });
            v["SendPlaying"] = (Func<Guid?, Guid?, Guid, ContentType, ContentPlayType, DateTime, DateTime, OrderItemType?, Guid?, Task>)
                ((id, _, _, _, _, _, _, _, _) => { calls.Add($"played {id}"); return Task.CompletedTask; });
        });
        var online = true;
        var device = Fake<IDeviceInfoProvider>.Create(v =>
        {
            v["StoreHistory"] = true;
            v["IsApplicationOnlineMode"] = (Func<bool>)(() => online);
        });
        var history = new HistoryService(client, device, new HealthService(new Publisher(new Hub())));
        var (first, second) = (Guid.NewGuid(), Guid.NewGuid());

        await history.StartPlaying(first, null, Guid.NewGuid(), ContentType.Playlist, default);
        await history.StopPlaying(first);
        online = false;
        await history.StartPlaying(second, null, Guid.NewGuid(), ContentType.Image, default);
        await history.StopPlaying(second);
        await history.StopPlaying(second);

        Assert.Equal([$"start {first}", $"stop {first}", $"played {second}"], calls);
        Assert.Empty(history.GetCurrentPlayingHistoriesIds());
    }

    [Fact]
    public async Task DataSourceVariables_BecomeChildVariablesFromTheApiAnswer()
    {
        using var platform = new Platform();
        await platform.Post("device-management/customers", new { name = "ACME" });
        var source = new DeviceVariable
        {
            Id = Guid.NewGuid(),
            Name = "customers",
            Type = DeviceVariableType.DataSource,
            Values = new Dictionary<string, object>
            {
                ["en"] = JsonSerializer.Serialize(new
                {
                    Url = platform.BaseUrl + "device-management/customers",
                    ResponseSchema = new[] { new { VariableName = "customersCount", Path = "$.total" } }
                })
            }
        };
        DeviceVariable[] saved = null;
        var service = new ProcessDataSourceVariablesService(
            Fake<IDeviceInfoProvider>.Create(v => v["DeviceVariables"] = (Func<DeviceVariable[]>)(() => saved ?? [source])),
            Fake<IDeviceInfoManager>.Create(v => v["UpdateDeviceVariablesWithGeneratedVariables"] = (Action<DeviceVariable[]>)(x => saved = x)));

        Assert.True(await service.ProcessVariables());

        var child = Assert.Single(saved, x => x.ParentId == source.Id);
        Assert.Equal("customersCount", child.Name);
        Assert.Equal("1", child.Values["en"]);
        Assert.False(await service.ProcessVariables());
    }
}
