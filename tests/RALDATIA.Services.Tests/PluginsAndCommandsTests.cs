using System.Text.Json;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Services.ExternalCommands.Commands;
using Unity;
using Xunit;

namespace RALDATIA.Services.Tests;

public class PluginsAndCommandsTests
{
    private static string PluginLog(RALDATIA.Agent.Shared.Interfaces.IPlugin plugin) =>
        string.Join(",", (IEnumerable<string>)plugin.GetType().GetProperty("Log")!.GetValue(plugin)!);

    [Fact]
    public async Task CommandsProcessor_RoutesToDeviceByClassAndName_AndToPluginByName()
    {
        using var agent = new Agent();
        Agent.WriteDevicesFile($"<Configuration>{Agent.LockDeviceXml("door")}</Configuration>");
        await agent.Devices.LoadDevices();
        var door = agent.Devices.GetLock("door");
        await door.Lock(1);
        var runner = new PluginsRunner(new UnityContainer());
        runner.LoadPlugins();
        var processor = new CommandsProcessor(agent.Devices, runner);

        await processor.Process(new ProcessInDevice<string>
        {
            DeviceFunctionalClass = DeviceFunctionalClass.Lock,
            InstanceName = "door",
            CommandName = "unlock",
            CommandData = JsonSerializer.Serialize(new CommandUnlockDto { Number = 1, AutoLockTime = 60000 })
        });
        await processor.Process(new ProcessInPlugin { PluginName = "ServicesTest", CommandName = "open", CommandData = "7" });

        await Agent.Until(() => !door.IsLockedWriteLastState(1));
        Assert.Equal("open:7", PluginLog(runner.FindPlugin("ServicesTest")));
        await Assert.ThrowsAsync<InvalidOperationException>(() => processor.Process("not a command"));
    }
}
