/*
 * Bot command that reverses an earlier transaction, identified by its receipt number, and reports
 * the returned receipt number or the failure reason.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Plugin.OrderStation.Interfaces;
using NLog;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandReversal : BotCommand
{
	#region Overridable methods

	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		string teamsMessage;
		// Receipt numbers of zero or below are refused without contacting the terminal.
		// ReceiptNumber 0 produces the reversal error with the formatted receipt-number text,
		// which is also logged as a warning.
		if (ReceiptNumber <= 0)
		{
			teamsMessage = Localization.CommandReversal_Error + " " + string.Format(Localization.CommandReversal_Error_ReceiptNumber, ReceiptNumber);
			_logger.Warn(teamsMessage);
		}
		else
		{
			DeviceOperationResult operationResult = await RunDeviceCommand(async () => await _paymentsManager.Reversal(null, null, ReceiptNumber, cancellationToken));
			if (operationResult.IsSuccessful)
			{
				var operationDetails = (DeviceOperationResult<PaymentResponse>)operationResult;
				// The success text formats ReceiptNr from the reversal's own response, and this
				// cast requires the typed result.
				teamsMessage = string.Format(Localization.CommandReversal_Completed, operationDetails.Data!.ReceiptNr);
			}
			else
			{
				// When the failure is typed and the terminal left a message, that message is
				// shown. Otherwise Message is used, which covers RunDeviceCommand's not-found
				// replacements because those are untyped.
				var paymentResultTyped = operationResult as DeviceOperationResult<PaymentResponse>;
				string errorDetails;
				if (paymentResultTyped != null && !string.IsNullOrEmpty(paymentResultTyped.Data!.LastTerminalMessage))
				{
					errorDetails = paymentResultTyped.Data!.LastTerminalMessage!;
				}
				else
				{
					errorDetails = operationResult.Message;
				}
				teamsMessage = Localization.CommandReversal_Error + " " + string.Format(Localization.Command_Error_Message, errorDetails);
			}
		}

		return teamsMessage;
	}

	#endregion

	#region Public properties

	public static string TransferName => "Reversal";

	public int ReceiptNumber { get; protected set; }

	#endregion

	#region Public methods

	/// <summary>
	/// ReceiptNumber is copied from CommandReversalDto along with ContextId.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandReversalDto commandReversalDto = JsonSerializer.Deserialize<CommandReversalDto>(data)!;
		BotCommandReversal command = container.Resolve<BotCommandReversal>();
		command.ContextId = commandReversalDto.ContextId;
		command.ReceiptNumber = commandReversalDto.ReceiptNumber;
		return command;
	}

	#endregion

	#region Constructor

	public BotCommandReversal(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;
	private readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();

	#endregion
}
