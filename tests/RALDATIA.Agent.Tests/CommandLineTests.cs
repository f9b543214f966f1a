using PubSub;
using RALDATIA.Agent.CommandLine;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.Shared.NamedPipe;
using RALDATIA.Common;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services.ExternalCommands;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace RALDATIA.Agent.Tests;

/// <summary>
/// A second start of the agent with "ProcessInDevice ..." hands the command to the running
/// agent over its named pipe; the running agent's CommandsProcessor passes it to the device.
/// </summary>
public class CommandLineTests
{
    [Fact]
    public async Task ProcessInDevice_FromCommandLine_ReachesDeviceOfRunningAgent()
    {
        // The running agent's side, wired as Bootstrapper.CreateContainer wires it.
        var container = new UnityContainer();
        container.RegisterInstance<IUnityContainer>(container);
        container.RegisterInstance<ISubscriber>(new Subscriber(new Hub()));
        container.RegisterInstance<IPublisher>(new Publisher(new Hub()));
        container.RegisterInstance<IAppSettingsProvider>(new AppSettingsProvider());
        container.RegisterType<IClassFactory, UnityClassFactory>(new ContainerControlledLifetimeManager());
        container.RegisterType<IDeviceFactory, DeviceFactory>(new ContainerControlledLifetimeManager());
        container.RegisterType<IDeviceManager, DeviceManager>(new ContainerControlledLifetimeManager());
        var deviceManager = container.Resolve<IDeviceManager>();
        await deviceManager.LoadDevices();
        var commandsProcessor = new CommandsProcessor(deviceManager, null);

        // A pipe of its own, so a real agent on the same machine is not disturbed.
        Constants.NamedPipeName = "RALDATIA.Agent.Tests." + Guid.NewGuid().ToString("N");
        using var cts = new CancellationTokenSource();
        var pipeServer = new NamedPipeServer();
        pipeServer.Start(Constants.NamedPipeName, o => commandsProcessor.Process(o), cts.Token);
        try
        {
            var doorOpened = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            var lockDevice = (ILock)deviceManager.FindDevice(RALDATIA.Devices.Shared.DeviceFunctionalClass.Lock, "lock");
            // Door 4 starts closed, so the unlock shows as the door opening.
            await lockDevice.Lock(4);
            lockDevice.DoorReadStateChanged += (_, number, closed) =>
            {
                if (!closed) doorOpened.TrySetResult(number);
            };

            // The data after the command name is JSON with spaces in it.
            var exitCode = CommandLineParser.Process(
            [
                "ProcessInDevice", "--DeviceFunctionalClass", "Lock", "--InstanceName", "lock",
                "--Data", "unlock {\"Number\": 4, \"AutoLockTime\": 60000}"
            ]);

            Assert.Equal(0, exitCode);
            Assert.Equal(4, await doorOpened.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
        finally
        {
            await cts.CancelAsync();
            await pipeServer.DisposeAsync();
            await deviceManager.UnloadDevices();
        }
    }

    [Fact]
    public void UnknownVerb_IsNotSent_AndGivesExitCode1()
    {
        Assert.Equal(1, CommandLineParser.Process(["ProcessSomewhere", "--Data", "x"]));
        Assert.Equal(-1, CommandLineParser.Process([]));
    }
}
