/*
 * Fallback command the factory builds when a name isn't registered, and Run always returns the
 * unknown-command text.
 */
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandUnknown : BotCommand
{
	#region Overridable methods
#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously
	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		return Localization.Command_Error_UnknownCommand;
	}
#pragma warning restore CS1998 // Async method lacks 'await' operators and will run synchronously

	#endregion

	#region Public methods

	/// <summary>
	/// Still reads ContextId from the payload like the other commands. It declares no TransferName
	/// and isn't in the factory's list, so the factory reaches it only as the fallback.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandBaseDto commandBaseDto = JsonSerializer.Deserialize<CommandBaseDto>(data)!;
		BotCommandUnknown command = container.Resolve<BotCommandUnknown>();
		command.ContextId = commandBaseDto.ContextId;
		return command;
	}

	#endregion
}
