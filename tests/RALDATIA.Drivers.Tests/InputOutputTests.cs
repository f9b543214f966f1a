using Devices.Stubs;
using GalraNo.CredentialsManagement.Abstractions.Models;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.InputOutput.Arduino;
using RALDATIA.InputOutput.Numato.Usb;
using RALDATIA.InputOutput.Shelly.Generic;
using RALDATIA.InputOutput.Tattile;
using RALDATIA.Locks.EAA06;
using RALDATIA.Locks.L01;
using Xunit;

namespace RALDATIA.Drivers.Tests;

public class InputOutputTests
{
    [Fact]
    public async Task L01_unlocks_through_its_relay_module_and_locks_again_after_the_time()
    {
        using var relay = new NumatoRelay();
        await using var agent = await Agent.Load(
            Agent.Device<InputOutputNumatoUsbType>("relays", new { relay.PortName }),
            Agent.Device<L01Type>("locker", new { PortsCount = 2, InputOutputModuleName = "relays" }));
        var locker = agent.Get<ILock>("locker");

        // The re-lock loop locks every port once after loading.
        await relay.WaitFor("relay off 1");
        Agent.Ok(await locker.UnLock(1, 300));
        await relay.WaitFor("relay on 0");
        await relay.WaitFor("relay off 0");
        // The module takes the next command once the re-lock is answered.
        Agent.Ok(await agent.Get<IInputOutput>("relays").Output(1, false));
    }

    [Fact]
    public async Task Eaa06_opens_reports_status_and_closes()
    {
        using var controller = new Eaa06LockController();
        await using var agent = await Agent.Load(Agent.Device<EAA06Type>("locks", new { controller.PortName }));
        var locks = agent.Get<ILock>("locks");

        Agent.Ok(await locks.UnLock(3));
        await controller.WaitFor("open3");
        Agent.Ok(await locks.CheckLock(3));
        Assert.False(locks.IsLockedReadLastState(3));
        Assert.True(locks.IsDoorClosedReadLastState(3));

        Agent.Ok(await locks.Lock(3));
        await controller.WaitFor("close3");
        Agent.Ok(await locks.CheckLock(3));
        Assert.True(locks.IsLockedReadLastState(3));
    }

    [Fact]
    public async Task Arduino_board_sets_an_output_and_a_timed_output()
    {
        using var board = new ArduinoIoBoard();
        await using var agent = await Agent.Load(Agent.Device<InputOutputArduinoType>("io", new { board.PortName }));
        var io = agent.Get<IInputOutput>("io");

        Agent.Ok(await io.Output(2, true));
        await board.WaitFor("SetOutput 2 1");
        Assert.True(io.IsOutputWithAutoResetSupported);
        Agent.Ok(await io.OutputWithAutoReset(1, true, 500));
        await board.WaitFor("SetOutputTimer 1 1 500");
    }

    [Fact]
    public async Task Numato_relay_switches_an_output()
    {
        using var relay = new NumatoRelay();
        await using var agent = await Agent.Load(Agent.Device<InputOutputNumatoUsbType>("relays", new { relay.PortName }));
        var io = agent.Get<IInputOutput>("relays");

        Agent.Ok(await io.Output(3, true));
        await relay.WaitFor("relay on 3");
        Agent.Ok(await io.Output(3, false));
        await relay.WaitFor("relay off 3");
    }

    [Fact]
    public async Task Shelly_sets_times_reads_and_checks()
    {
        using var shelly = new ShellyRelay();
        shelly.Inputs[1] = true;
        await using var agent = await Agent.Load(Agent.Device<InputOutputShellyType>("shelly", new { IpAddress = shelly.Address }));
        var io = agent.Get<IInputOutput>("shelly");

        Agent.Ok(await io.Check());
        Agent.Ok(await io.Output(0, true));
        await shelly.WaitFor("Switch.Set 0 on");
        Agent.Ok(await io.OutputWithAutoReset(0, true, 2500));
        await shelly.WaitFor("Switch.Set 0 on 2");
        var input = await io.GetInput(1);
        Assert.True(input.IsSuccessful && input.Data);
    }

    [Fact]
    public async Task Tattile_logs_in_toggles_sets_and_reads()
    {
        using var camera = new TattileIo();
        var credentialsId = Guid.NewGuid();
        camera.HighInputs.Add(0);
        await using var agent = new Agent();
        agent.Credentials.AuthData[credentialsId] =
            new CredentialsAuthDataDto { Url = $"http://{camera.Address}/", ClientId = TattileIo.User, Secret = TattileIo.Password };
        await agent.Start(Agent.Device<InputOutputTattileType>("camera-io", new { CredentialsId = credentialsId }));
        var io = agent.Get<IInputOutput>("camera-io");

        Agent.Ok(await io.Check());
        Agent.Ok(await io.Output(1, true));
        await camera.WaitFor("toggle 1 closed");
        Agent.Ok(await io.OutputWithAutoReset(2, true, 10));
        await camera.WaitFor("set 2 closed 25");
        var input = await io.GetInput(0);
        Assert.True(input.IsSuccessful && input.Data);
    }
}
