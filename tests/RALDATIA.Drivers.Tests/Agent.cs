using System.ComponentModel;
using System.Xml.Linq;
using GalraNo.CredentialsManagement.Abstractions.Models;
using Microsoft.Extensions.DependencyInjection;
using PubSub;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using Xunit;

// Every test writes the one devices.xml beside the program, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RALDATIA.Drivers.Tests;

/// <summary>
/// The agent's device start-up: devices.xml in the output folder, DeviceManager, DeviceFactory finding each
/// driver by MEF among the RALDATIA*.dll beside it (the Type attribute carries no assembly name).
/// </summary>
public sealed class Agent : IAsyncDisposable
{
    public Hub Hub { get; } = new();

    public IDeviceManager DeviceManager { get; private set; }

    /// <summary>What the agent's platform client would hand the drivers for their credentials.</summary>
    public Credentials Credentials { get; } = new();

    public Listener Listener { get; } = new();

    public static string Device<TDeviceType>(string instanceName, object options) where TDeviceType : IDeviceType, new()
    {
        var deviceType = new TDeviceType();
        var optionsElement = new XElement("Options",
            options.GetType().GetProperties().Select(p => new XAttribute(p.Name, p.GetValue(options))));
        return new XElement("Device",
            new XAttribute("Id", deviceType.Id),
            new XAttribute("InstanceName", instanceName),
            new XAttribute("Type", deviceType.Type.FullName!),
            optionsElement).ToString();
    }

    public static Task<Agent> Load(params string[] devices) => new Agent().Start(devices);

    public async Task<Agent> Start(params string[] devices)
    {
        await File.WriteAllTextAsync(RALDATIA.Devices.Domain.DeviceManager.GetDevicesFilePath(),
            "<Configuration>" + string.Concat(devices) + "</Configuration>");

        var agent = this;
        var services = new ServiceCollection();
        services.AddSingleton<IPublisher>(new Publisher(agent.Hub));
        services.AddSingleton<ISubscriber>(new Subscriber(agent.Hub));
        services.AddSingleton<IAppSettingsProvider>(new AppSettingsProvider());
        services.AddSingleton<ICredentialsManagementClient>(agent.Credentials);
        services.AddSingleton<IListenerManager>(agent.Listener);
        services.AddSingleton<IClassFactory, NetCoreClassFactory>();
        services.AddSingleton<IDeviceFactory, DeviceFactory>();
        services.AddSingleton<IDeviceManager, DeviceManager>();
        agent.DeviceManager = services.BuildServiceProvider().GetRequiredService<IDeviceManager>();
        await agent.DeviceManager.LoadDevices();
        return agent;
    }

    /// <summary>The device by its instance name, as the controllers find it; an ErrorDevice fails the cast.</summary>
    public T Get<T>(string instanceName) where T : IDevice
    {
        var device = DeviceManager.Devices!.Single(d => d.InstanceName == instanceName);
        Assert.True(device is T, $"{instanceName}: {device.GetType().Name} {device.StateMessage} {device.StateDebugMessage}");
        return (T)device;
    }

    public static void Ok(RALDATIA.Devices.Shared.DeviceOperationResult result) => Assert.True(result.IsSuccessful, result.Message);

    /// <summary>The next message of type T published on the hub.</summary>
    public Task<T> Published<T>()
    {
        var received = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        var subscriber = new object();
        Hub.Subscribe<T>(subscriber, m =>
        {
            Hub.Unsubscribe<T>(subscriber);
            received.TrySetResult(m);
        });
        return received.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    /// <summary>Completes when the property next changes (bounded).</summary>
    public static Task Changed(INotifyPropertyChanged source, string property)
    {
        var changed = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        PropertyChangedEventHandler handler = null;
        handler = (_, e) =>
        {
            if (e.PropertyName != property) return;
            source.PropertyChanged -= handler;
            changed.TrySetResult();
        };
        source.PropertyChanged += handler;
        return changed.Task.WaitAsync(TimeSpan.FromSeconds(10));
    }

    public async ValueTask DisposeAsync()
    {
        if (DeviceManager != null) await DeviceManager.UnloadDevices();
    }
}

/// <summary>The platform's credentials, as the agent's GalraNo client returns them once signed in.</summary>
public sealed class Credentials : ICredentialsManagementClient
{
    public Dictionary<Guid, CredentialsAuthDataDto> AuthData { get; } = new();

    public bool IsAuthInitialized => true;

    public Task<CredentialsDto> GetCredentials(Guid id, CancellationToken cancellationToken) => Task.FromResult<CredentialsDto>(null);

    public Task<TokenWithCookieDto> GetToken(Guid id, CancellationToken cancellationToken) => Task.FromResult<TokenWithCookieDto>(null);

    public Task<string> GetSecret(Guid id, CancellationToken cancellationToken) => Task.FromResult(AuthData.GetValueOrDefault(id)?.Secret);

    public Task<CredentialsAuthDataDto> GetAuthData(Guid id, CancellationToken cancellationToken) => Task.FromResult(AuthData.GetValueOrDefault(id));

    public Task InvalidateToken(Guid id, CancellationToken cancellationToken) => Task.CompletedTask;
}

/// <summary>The agent's external API listener, which passive devices ask to be started.</summary>
public sealed class Listener : IListenerManager
{
    public int Requests { get; private set; }

    public void RequestToListen() => Requests++;
}
