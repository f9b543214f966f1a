/*
 * Bot command that charges an amount on the payment terminal and reports the receipt number or the
 * reason for the failure.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Plugin.OrderStation.Interfaces;
using NLog;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandPay : BotCommand
{
	#region Overridable methods

	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		string teamsMessage;
		// Amounts of zero or below never reach the terminal. The warning is logged and also
		// returned as the message, so Amount 0 gives the pay error followed by the formatted
		// amount text.
		if (Amount <= 0)
		{
			teamsMessage = Localization.CommandPay_Error + " " + string.Format(Localization.CommandPay_Error_Amount, Amount);
			_logger.Warn(teamsMessage);
		}
		else
		{
			DeviceOperationResult payResult = await RunDeviceCommand(async () => await _paymentsManager.Pay(null, null,  Amount, cancellationToken));
			if (payResult.IsSuccessful)
			{
				// The direct cast expects a successful result to be the typed
				// DeviceOperationResult<PaymentResponse>, whose Data holds ReceiptNr.
				var payDetails = (DeviceOperationResult<PaymentResponse>)payResult;
				teamsMessage = string.Format(Localization.CommandPay_Completed, payDetails.Data!.ReceiptNr);
			}
			else
			{
				// A failure replaced by RunDeviceCommand is untyped, so this as-cast gives null
				// and the result's Message is used. A typed failure prefers the terminal's last
				// message when that message is non-empty.
				var paymentResultTyped = payResult as DeviceOperationResult<PaymentResponse>;
				string errorDetails;
				if (paymentResultTyped != null && !string.IsNullOrEmpty(paymentResultTyped.Data!.LastTerminalMessage))
				{
					errorDetails = paymentResultTyped.Data!.LastTerminalMessage!;
				}
				else
				{
					errorDetails = payResult.Message;
				}
				teamsMessage = Localization.CommandPay_Error + " " + string.Format(Localization.Command_Error_Message, errorDetails);
			}
		}

		return teamsMessage;
	}

	#endregion

	#region Public properties

	public static string TransferName => "Pay";

	public decimal Amount { get; protected set; }

	#endregion

	#region Public methods

	/// <summary>
	/// Amount comes from CommandPayDto along with ContextId.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		var commandPayDto = JsonSerializer.Deserialize<CommandPayDto>(data)!;
		BotCommandPay command = container.Resolve<BotCommandPay>();
		command.ContextId = commandPayDto.ContextId;
		command.Amount = commandPayDto.Amount;
		return command;
	}
	
	#endregion

	#region Constructor

	public BotCommandPay(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;
	private readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();

	#endregion
}
