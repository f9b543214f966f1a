/*
 * Declares the payment-terminal operations used by the bot commands and the controller. The bot
 * commands pass null instance names, while the controller forwards optional query values. Pay,
 * Refund and Reversal return typed PaymentResponse results, and PaymentAbort is synchronous.
 */
using RALDATIA.Devices.Shared;

namespace RALDATIA.Plugin.OrderStation.Interfaces;

public interface IPaymentsManager
{
	Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(string? terminalInstanceName, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentResponse>> Pay(string? terminalInstanceName, string? printerInstanceName, decimal amount, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentResponse>> Refund(string? terminalInstanceName, string? printerInstanceName, decimal amount, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentResponse>> Reversal(string? terminalInstanceName, string? printerInstanceName, int receiptNumber, CancellationToken cancellationToken);

	Task<DeviceOperationResult> Print(string? printerInstanceName, CancellationToken cancellationToken);

	bool PaymentAbort();
}
