/*
 * Bot command that refunds an amount through the payment terminal and reports either the refund's
 * receipt number or why it failed.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Plugin.OrderStation.Interfaces;
using NLog;
using GalraNo.OrderManagement.Abstractions.Models;
using System.Text.Json;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public class BotCommandRefund : BotCommand
{
	#region Overridable methods

	public override async Task<string> Run(CancellationToken cancellationToken)
	{
		string teamsMessage;
		// Zero or negative amounts are rejected before any device call. The text is logged as a
		// warning and returned, so Amount -5 yields the refund error plus the amount message
		// showing -5.
		if (Amount <= 0)
		{
			teamsMessage = Localization.CommandRefund_Error + " " + string.Format(Localization.CommandRefund_Error_Amount, Amount);
			_logger.Warn(teamsMessage);
		}
		else
		{
			DeviceOperationResult refundResult = await RunDeviceCommand(async () => await _paymentsManager.Refund(null, null, Amount, cancellationToken));
			if (refundResult.IsSuccessful)
			{
				// On success the result must be the typed PaymentResponse form, or this cast
				// throws InvalidCastException.
				var refundDetails = (DeviceOperationResult<PaymentResponse>)refundResult;
				teamsMessage = string.Format(Localization.CommandRefund_Completed, refundDetails.Data!.ReceiptNr);
			}
			else
			{
				// The failure text falls back in order: first a non-empty terminal message from a
				// typed result, then the result's Message. For device-not-found cases, that
				// Message is RunDeviceCommand's localized text.
				var refundResultTyped = refundResult as DeviceOperationResult<PaymentResponse>;
				string errorDetails;
				if (refundResultTyped != null && !string.IsNullOrEmpty(refundResultTyped.Data!.LastTerminalMessage))
				{
					errorDetails = refundResultTyped.Data!.LastTerminalMessage!;
				}
				else
				{
					errorDetails = refundResult.Message;
				}
				teamsMessage = Localization.CommandRefund_Error + " " + string.Format(Localization.Command_Error_Message, errorDetails);
			}
		}

		return teamsMessage;
	}

	#endregion

	#region Public properties

	public static string TransferName => "Refund";

	public decimal Amount { get; protected set; }

	#endregion

	#region Public methods

	/// <summary>
	/// Amount is taken from CommandRefundDto, and ContextId is the only other value copied.
	/// </summary>
	public static IBotCommand Create(IUnityContainer container, string data)
	{
		CommandRefundDto commandRefundDto = JsonSerializer.Deserialize<CommandRefundDto>(data)!;
		BotCommandRefund command = container.Resolve<BotCommandRefund>();
		command.ContextId = commandRefundDto.ContextId;
		command.Amount = commandRefundDto.Amount;
		return command;
	}

	#endregion

	#region Constructor

	public BotCommandRefund(IPaymentsManager paymentsManager)
	{
		_paymentsManager = paymentsManager;
	}

	#endregion

	#region Private fields

	private readonly IPaymentsManager _paymentsManager;
	private readonly NLog.Logger _logger = LogManager.GetCurrentClassLogger();

	#endregion
}
