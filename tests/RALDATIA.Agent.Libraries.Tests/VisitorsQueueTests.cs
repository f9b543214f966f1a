using System.ComponentModel;
using GalraNo.EventsManagement.Client;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using RALDATIA.Plugin.VisitorsQueueManager;
using Xunit;

namespace RALDATIA.Agent.Libraries.Tests;

/// <summary>
/// 011 VisitorsQueueManager as the agent starts it: the LED display emulator loaded from
/// devices.xml by DeviceManager, queue items read from the platform's events management.
/// </summary>
public class VisitorsQueueTests
{
    [Fact]
    public async Task Start_ShowsNewestQueueItemsOnLedDisplay_AndRefreshesOnItemsChanged()
    {
        using var platform = new Platform();
        var queueId = Guid.NewGuid();
        foreach (var text in new[] { "A-1", "A-2", "A-3" })
        {
            await platform.Post($"ereceptionist/visitors-queues/{queueId}/items", new { text });
        }

        var hub = new Hub();
        var services = new ServiceCollection();
        services.AddSingleton<IPublisher>(new Publisher(hub));
        services.AddSingleton<IAppSettingsProvider>(platform.Settings);
        services.AddSingleton<IClassFactory, NetCoreClassFactory>();
        services.AddSingleton<IDeviceFactory, DeviceFactory>();
        services.AddSingleton<IDeviceManager, DeviceManager>();
        await using var provider = services.BuildServiceProvider();
        var devices = provider.GetRequiredService<IDeviceManager>();
        await devices.LoadDevices();
        var display = devices.GetLedDisplay("display");
        var shown = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        PropertyChangedEventHandler onChanged = (_, e) => { if (e.PropertyName == nameof(display.Lines)) shown.TrySetResult(display.Lines); };
        ((INotifyPropertyChanged)display).PropertyChanged += onChanged;

        var eventsClient = new GalraNoBaseClient(platform.UrlHelper.GetEventsManagementUrl(), platform.Device, null);
        eventsClient.GalraNoClient.HttpClient.BaseAddress = new Uri(platform.UrlHelper.GetEventsManagementUrl() + "/");
        var deviceInfo = Fake<IDeviceInfoProvider>.Create(v =>
            v["TryGetDeviceVariableValueAsGuid"] = (Func<string, Guid>)(name => name == "visitors_queue_id" ? queueId : Guid.Empty));
        var manager = new VisitorsQueueManager(deviceInfo, new VisitorsQueuesClient(eventsClient.GalraNoClient.HttpClient),
            platform.Settings, new Subscriber(hub), devices);

        manager.Start();
        var first = await shown.Task.WaitAsync(TimeSpan.FromSeconds(30));

        shown = new TaskCompletionSource<string[]>(TaskCreationOptions.RunContinuationsAsynchronously);
        await platform.Post($"ereceptionist/visitors-queues/{queueId}/items", new { text = "A-4" });
        new Publisher(hub).Publish(new VisitorsQueueItemsChangedMessage());
        var second = await shown.Task.WaitAsync(TimeSpan.FromSeconds(30));
        await devices.UnloadDevices();

        Assert.Equal(["A-3", "A-2"], first);
        Assert.Equal(["A-4", "A-3"], second);
    }
}
