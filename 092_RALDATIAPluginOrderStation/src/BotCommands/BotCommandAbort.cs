/*
 * Bot command that asks the payments manager to abort the payment in progress and reports whether
 * there was one.
 */
using RALDATIA.Plugin.OrderStation.Interfaces;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandAbort : BotCommand
{
	#region Overridable methods
#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously
	/// <summary>
	/// Runs synchronously: a true from PaymentAbort selects the completed text, and false selects
	/// the no-command-in-progress text.
	/// </summary>
	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		return _paymentsManager.PaymentAbort() ? Localization.CommandAbort_Completed : Localization.CommandAbort_NoCommandInProgress;
	}
#pragma warning restore CS1998 // Async method lacks 'await' operators and will run synchronously

	#endregion

	#region Public properties

	public static string TransferName => "Abort";

	#endregion

	#region Public methods

	/// <summary>
	/// Reads only ContextId from the JSON payload and resolves the command from the container, so
	/// the constructor receives IPaymentsManager. A payload that is the JSON literal null makes the
	/// ContextId read throw.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandBaseDto commandBaseDto = JsonSerializer.Deserialize<CommandBaseDto>(data)!;
		BotCommandAbort command = container.Resolve<BotCommandAbort>();
		command.ContextId = commandBaseDto.ContextId;
		return command;
	}

	#endregion

	#region Constructor

	public BotCommandAbort(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;

	#endregion
}
