/*
 * Turns command-line arguments into an exit code. With no arguments Process returns -1. Otherwise
 * it parses a case-insensitive ProcessInDevice verb. On success,
 * RunProcessInDeviceAndReturnExitCode builds a ProcessInDevice command from the options, sends it
 * over a named pipe and returns 0. On a parse failure the collected help text is logged and 1 is
 * returned.
 */
using CommandLine;
using CommandLine.Text;
using System.IO;
using RALDATIA.Agent.CommandLine;
using RALDATIA.Devices.Shared;
using RALDATIA.Services.ExternalCommands.Commands;
using NLog;

namespace RALDATIA.Agent.CommandLine;

internal static class CommandLineParser
{
    public static int Process(string[] args)
    {
        if (args.Any())
        {
            var sw = new StringWriter();
            var parser = new Parser(with =>
            {
                with.CaseSensitive = false;
                with.AutoVersion = false;
                // Help and error text go into sw instead of the console, so the failure branch can
                // log them.
                with.HelpWriter = sw;
            });

            var result = parser.ParseArguments<ProcessInDeviceOptions>(args)
                .MapResult(
                    RunProcessInDeviceAndReturnExitCode.Run,
                    _ =>
                    {
                        // By this point sw holds whatever help or error text the parser wrote for
                        // the rejected arguments.
                        LogManager.GetCurrentClassLogger().Log(LogLevel.Info, sw);
                        return 1;
                    }
                );

            return result;
        }

        return -1;
    }
}

[Verb("ProcessInDevice", false, null, HelpText = "Process string in a device.")]
public class ProcessInDeviceOptions
{
    /// <summary>
    /// DeviceFunctionalClass is the only required option; InstanceName and Data may be left out.
    /// </summary>
    [Option(Required = true, HelpText = "Device functional class.")]
    public DeviceFunctionalClass DeviceFunctionalClass { get; set; }

    [Option(HelpText = "Device instance name.")]
    public string InstanceName { get; set; } = default!;

    [Option(HelpText = "Data to process.")]
    public string? Data { get; set; }

    /// <summary>
    /// Supplies the example shown in the usage section of the generated help text.
    /// </summary>
    [Usage(ApplicationAlias = "evberia.player.exe")]
    public static IEnumerable<Example> Examples
    {
        get
        {
            return new List<Example>() {
                new(
                    "Process data in device",
                    new ProcessInDeviceOptions { DeviceFunctionalClass = DeviceFunctionalClass.BarcodeScanner, Data = "CallStarted"}
                )};
        }
    }
}


internal static class RunProcessInDeviceAndReturnExitCode
{
    public static int Run(ProcessInDeviceOptions options)
    {
        // Data is split at its first space. The first word becomes CommandName and the rest
        // CommandData, spaces included. For example, "CallStarted" gives CommandName
        // "CallStarted" and CommandData null.
        var data = options.Data?.Split(' ', 2) ?? Array.Empty<string>();

        // With Data left out, data is an empty array, so CommandName becomes the empty string and
        // CommandData null.
        var cmd = new ProcessInDevice<string>()
        {
            DeviceFunctionalClass = options.DeviceFunctionalClass,
            InstanceName = options.InstanceName,
            CommandName = data.Length > 0 ? data[0] : string.Empty,
            CommandData = data.Length > 1 ? data[1] : null
        };

        // Просто пересылаем команду на запущенный экземпляр
        Shared.NamedPipe.NamedPipeClient.SendData(Constants.NamedPipeName, cmd);

        // 0 only means the command was handed to SendData; no reply is read here.
        return 0;
    }
}
