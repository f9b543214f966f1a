/*
 * Bot command that asks the payments manager to print, with a null printer instance name, and
 * reports either completion or the device message.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Plugin.OrderStation.Interfaces;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandPrint : BotCommand
{
	#region Overridable methods

	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		// Print returns an untyped result, so only IsSuccessful and Message are read. Not-found
		// failures arrive with RunDeviceCommand's localized text in Message.
		DeviceOperationResult payResult = await RunDeviceCommand(async () => await _paymentsManager.Print(null, cancellationToken));
		string teamsMessage;
		if (payResult.IsSuccessful)
		{
			teamsMessage = Localization.CommandPrint_Completed;
		}
		else
		{
			teamsMessage = Localization.CommandPrint_Error + " " + string.Format(Localization.Command_Error_Message, payResult.Message);
		}

		return teamsMessage;
	}

	#endregion

	#region Public properties

	public static string TransferName => "Print";

	#endregion

	#region Public methods

	/// <summary>
	/// Only ContextId is taken from the payload, and the container supplies IPaymentsManager
	/// through the constructor. A JSON null payload makes the ContextId read throw.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandBaseDto commandBaseDto = JsonSerializer.Deserialize<CommandBaseDto>(data)!;
		BotCommandPrint command = container.Resolve<BotCommandPrint>();
		command.ContextId = commandBaseDto.ContextId;
		return command;
	}

	#endregion

	#region Constructor

	public BotCommandPrint(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;

	#endregion
}
