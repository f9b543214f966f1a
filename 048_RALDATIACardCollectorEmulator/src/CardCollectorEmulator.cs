/*
 * Emulates a card collector without hardware: card presence is one flag, set by the InsertCard
 * command or by a background loop and cleared when a card is taken in or out. Reads return the
 * configured CardNumber, and the check, reposition, take and prepare operations always report
 * success. Initialization creates a cancellation source and queues the loop on the thread pool.
 * Release cancels and disposes that source, which ends the loop. IsCardPresent reports the flag,
 * so after each delay the base class sees a card again even once it has been taken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.CardCollector.Emulator;

public class CardCollectorEmulator : CardCollectorDevice<Options>, ICardCollectorEmulator
{
    public override string ManufacturerName => "Emulator";

    public override string ModelName => "CardCollector";

    /// <summary>
    /// Meant for a UI binding to simulate a customer inserting a card.
    /// </summary>
    public ICommand InsertCard { get; }

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public CardCollectorEmulator(IDeviceManager deviceManager) : base(deviceManager)
    {
        InsertCard = new DelegateCommand(OnInsertCardExecute);
    }

    #region Overrides of CardCollectorDevice<Options>

    /// <summary>
    /// Written by the read loop on a pool thread, by InsertCard and by both take operations, and
    /// read by IsCardPresent.
    /// </summary>
    private bool _cardPresent;
    
    protected override Task<DeviceOperationResult> InitializeImplementation()
    {
        // The work item reads the token when it runs, so the source must exist before the item is
        // queued.
        _cancellationTokenSource = new CancellationTokenSource();
    
        ThreadPool.QueueUserWorkItem(async _ =>
        {
            try
            {
                await ReadThread(_cancellationTokenSource.Token);
            }
            catch (Exception exception)
            {
                // Nothing awaits the queued item, so exceptions from the loop surface only in this
                // log.
                _logger.Error(exception, "Exception in a read thread.");
            }
        });
    
        return base.InitializeImplementation();
    }

    protected override Task<DeviceOperationResult> CheckInt()
    {
        return Task.FromResult(new DeviceOperationResult(true));
    }

    private CancellationTokenSource? _cancellationTokenSource;

    private void AbortThread()
    {
        // Cancelling wakes the loop's pending Delay with TaskCanceledException, which ends it.
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _cancellationTokenSource = null;
    }
    
    private async Task ReadThread(object state)
    {
        // With a zero delay no loop runs, and presence changes only through InsertCard.
        if (Options.ReadDelayMs == 0)
        {
            return;
        }

        var cancellationToken = (CancellationToken)state;

        while (true)
        {
            try
            {
                // With the default 5000, the flag turns true five seconds after start and again
                // every five seconds after that.
                await Task.Delay(Options.ReadDelayMs, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                _cardPresent = true;
            }
            catch (TaskCanceledException)
            {
                break;
            }
        }
    }

    protected override Task<DeviceOperationResult> TakeCardOutImplementation()
    {
        _cardPresent = false;
        _logger.Info("TakeCardOutImplementation.");
        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult> TakeCardInImplementation()
    {
        _cardPresent = false;
        _logger.Info("TakeCardInImplementation.");
        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult> RepositionCard()
    {
        return Task.FromResult(new DeviceOperationResult(true));
    }

    protected override Task<DeviceOperationResult<bool>> IsCardPresent()
    {
        // The query itself always succeeds, and its value is the current flag.
        return Task.FromResult(new DeviceOperationResult<bool>(_cardPresent, true));
    }

    public override Task<DeviceOperationResult> Release()
    {
        AbortThread();
        return base.Release();
    }

    protected override Task<bool> PrepareReader(CancellationToken cancellationToken)
    {
        return Task.FromResult(true);
    }

    protected override Task<string> ReadCard(CancellationToken cancellationToken)
    {
        // CardNumber has no initializer, so this returns null unless it is configured.
        return Task.FromResult(Options.CardNumber);
    }

    private void OnInsertCardExecute()
    {
        _cardPresent = true;
    }
    

    #endregion
}
