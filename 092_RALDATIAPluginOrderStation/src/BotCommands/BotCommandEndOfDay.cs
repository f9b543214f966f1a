/*
 * Bot command that runs the payment terminal's end-of-day operation through RunDeviceCommand and
 * turns the result into a chat message.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Plugin.OrderStation.Interfaces;
using GalraNo.Common.Models.Errors;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandEndOfDay : BotCommand
{
	#region Overridable methods

	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		// A null instance name is passed, and the cancellation token given to Run reaches the
		// terminal call.
		DeviceOperationResult payResult = await RunDeviceCommand(async () => await _paymentsManager.EndOfDay(null, cancellationToken));
		string teamsMessage;
		if (payResult.IsSuccessful)
		{
			teamsMessage = Localization.CommandEndOfDay_Completed;
		}
		else
		{
			// A missing report gets its own localized text. Any other failure, including not-found
			// results replaced by RunDeviceCommand, puts the device message inside
			// Command_Error_Message after the general end-of-day error.
			string details = payResult.Code == ErrorConstants.PaymentTerminal.EndOfDayReportNotAvailable.GetCode()
								 ? Localization.CommandEndOfDay_Error_EmptyReport
								 : payResult.Message;
			teamsMessage = Localization.CommandEndOfDay_Error + " " + string.Format(Localization.Command_Error_Message, details);
		}

		return teamsMessage;
	}

	#endregion

	#region Public properties

	public static string TransferName => "EndOfDay";

	#endregion

	#region Public methods

	/// <summary>
	/// Only ContextId is read from the payload, and the container supplies IPaymentsManager.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandBaseDto commandBaseDto = JsonSerializer.Deserialize<CommandBaseDto>(data)!;
		BotCommandEndOfDay command = container.Resolve<BotCommandEndOfDay>();
		command.ContextId = commandBaseDto.ContextId;
		return command;
	}

	#endregion

	#region Constructor

	public BotCommandEndOfDay(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;

	#endregion
}
