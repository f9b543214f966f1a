namespace RALDATIA.Devices.Shared.Interfaces;

public interface IPaymentTerminal : IDevice
{
	string TerminalId { get; }

	Task<DeviceOperationResult<PaymentResponse>> Pay(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentResponse>> Reversal(int receiptNumber, long? lastReceiptNumber, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentResponse>> Refund(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(long? lastReceiptNumber, CancellationToken cancellationToken);

	Task<DeviceOperationResult<PaymentTerminalResponse>> Abort();
}
