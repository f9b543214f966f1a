using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using PubSub;

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// Base for payment terminals: each driver runs pay, reversal, refund, end of day and abort.
/// </summary>
public abstract class PaymentTerminal<T> : DeviceBase<T>, IPaymentTerminal where T : PaymentTerminalOptions, new()
{
    protected PaymentTerminal(IPublisher publisher)
    {
        Publisher = publisher;
    }

    protected IPublisher Publisher { get; }

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.PaymentTerminal;

    public string TerminalId => Options.TerminalId;

    public abstract Task<DeviceOperationResult<PaymentResponse>> Pay(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken);

    public abstract Task<DeviceOperationResult<PaymentResponse>> Reversal(int receiptNumber, long? lastReceiptNumber, CancellationToken cancellationToken);

    public abstract Task<DeviceOperationResult<PaymentResponse>> Refund(decimal amount, long? lastReceiptNumber, CancellationToken cancellationToken);

    public abstract Task<DeviceOperationResult<PaymentTerminalResponse>> EndOfDay(long? lastReceiptNumber, CancellationToken cancellationToken);

    public abstract Task<DeviceOperationResult<PaymentTerminalResponse>> Abort();
}
