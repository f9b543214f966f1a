using System;
using System.IO;
using System.Linq;
using CommandLine;
using NLog;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.NamedPipe;

namespace VirtualKeyboardLibrary.Control
{
	/// <summary>
	/// Reads a keyboard command from the command line (the form ControlVkCommand.ConvertToString
	/// writes). The first instance runs it itself; a second instance has no app and passes it to the
	/// running one over the named pipe.
	/// </summary>
	public static class CommandLineParser
	{
		public static int Process(string[] args, App app)
		{
			return Execute(args, app == null ? null : app.ProcessCommand);
		}

		/// <summary>
		/// No arguments give -1, a parse failure 1, a command run or sent 0. Without a command
		/// handler the command goes over the pipe.
		/// </summary>
		public static int Execute(string[] args, Action<object> processCommand)
		{
			if (!args.Any())
				return -1;

			var sw = new StringWriter();
			var parser = new Parser(with =>
			{
				with.CaseSensitive = false;
				with.AutoVersion = false;
				with.HelpWriter = sw;
			});

			if (parser.ParseArguments<ControlVkOptions>(args) is not Parsed<ControlVkOptions> parsed)
			{
				LogManager.GetCurrentClassLogger().Log(LogLevel.Info, sw);
				return 1;
			}

			var command = parsed.Value.ToCommand();
			if (processCommand == null)
				NamedPipeClient.SendData(Constants.NamedPipeName, command);
			else
				processCommand(command);
			return 0;
		}
	}

	public class ControlVkOptions
	{
		[Option("Command", Required = true)] public ControlVkCommandType Command { get; set; }
		[Option("Param")] public string Param { get; set; }
		[Option("Language")] public string Language { get; set; }
		[Option("Zoom", Default = 1d)] public double Zoom { get; set; }
		[Option("Movable")] public Movable Movable { get; set; }
		[Option("Position")] public Position Position { get; set; }
		[Option("State")] public State State { get; set; }
		[Option("FillColor")] public string FillColor { get; set; }
		[Option("KeyColor")] public string KeyColor { get; set; }
		[Option("TextColor")] public string TextColor { get; set; }
		[Option("ActiveTextColor")] public string ActiveTextColor { get; set; }
		[Option("ActiveKeyColor")] public string ActiveKeyColor { get; set; }

		public ControlVkCommand ToCommand() => new ControlVkCommand
		{
			Command = Command,
			Param = Param,
			Language = Language,
			Zoom = Zoom,
			Movable = Movable,
			Position = Position,
			State = State,
			FillColor = FillColor,
			KeyColor = KeyColor,
			TextColor = TextColor,
			ActiveTextColor = ActiveTextColor,
			ActiveKeyColor = ActiveKeyColor,
		};
	}
}
