using System.Text.RegularExpressions;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.NamedPipe;
using VirtualKeyboardLibrary;
using VirtualKeyboardLibrary.Control;
using Xunit;

namespace RALDATIA.Programs.Tests;

public class VirtualKeyboardTests
{
    /// <summary>
    /// The agent starts a keyboard process with ControlVkCommand.ConvertToString() as its command
    /// line; a second keyboard instance (no app) passes the parsed command over the pipe to the
    /// running one, whose handler reads Show, the language, the flags, the colours and the position.
    /// </summary>
    [Fact]
    public async Task SecondInstancePassesCommandLineOverPipe()
    {
        var received = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
        using var cts = new CancellationTokenSource();
        using var server = new NamedPipeServer();
        server.Start(Constants.NamedPipeName, o => received.TrySetResult(o), cts.Token);

        var dto = new CreateKeyboardDto
        {
            Language = "de", Zoom = 1.5, Movable = Movable.Floating, Position = Position.Bottom, State = State.Collapsed,
            FillColor = "#FF101010", KeyColor = "#FF202020", TextColor = "#FFFFFFFF", ActiveKeyColor = "#FF00FF00", ActiveTextColor = "#FF000000"
        };
        var commandLine = ControlVkCommand.Create(dto, 100, 200, 1500, 900).ConvertToString();
        var args = Regex.Matches(commandLine, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();

        Assert.Equal(0, CommandLineParser.Execute(args, null));

        var cmd = Assert.IsType<ControlVkCommand>(await received.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        Assert.Equal(ControlVkCommandType.Show, cmd.Command);
        Assert.Equal("100!200!1500!900", cmd.Param);
        Assert.Equal("de", cmd.Language);
        Assert.Equal(1.5, cmd.Zoom);
        Assert.NotEqual(Movable.Fixed, cmd.Movable);
        Assert.Equal(Position.Left, cmd.Position); // the keyboard reads Left as "at the bottom"
        Assert.Equal(State.Collapsed, cmd.State);
        Assert.Equal("#FF00FF00", cmd.ActiveKeyColor);
        Assert.Equal("#FF000000", cmd.ActiveTextColor);
    }

    [Fact]
    public void CommandLineWithoutCommandIsRefused()
    {
        Assert.Equal(1, CommandLineParser.Execute(new[] { "--Language", "de" }, null));
    }
}
