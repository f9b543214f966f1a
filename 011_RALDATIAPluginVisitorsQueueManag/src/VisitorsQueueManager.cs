/*
 * Keeps an LED display sign showing the newest entries of a visitors queue, where the queue id
 * comes from a device variable. Start runs the hardware-loaded handler at once if devices are
 * already loaded, then subscribes to hardware-loaded and queue-items-changed messages. The
 * hardware-loaded handler stops any running polling loop and, when both a queue id and an LED
 * display exist, starts a new background loop that refreshes the sign on a configured interval.
 * Queue-change messages trigger an extra immediate refresh outside that loop. The cancellation
 * token source field is the state shared between the handler and the loop.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using GalraNo.EventsManagement.Abstractions.Clients;
using NLog;
using PubSub;

namespace RALDATIA.Plugin.VisitorsQueueManager;

public class VisitorsQueueManager
{
    /// <summary>
    /// The Guid stored in this device variable selects the queue; Guid.Empty means no queue is
    /// assigned.
    /// </summary>
    private const string VisitorsQueueIdVariableName = "visitors_queue_id";

    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IDeviceManager _deviceManager;
    private readonly IVisitorsQueuesClient _visitorsQueuesClient;
    private readonly IAppSettingsProvider _appSettingsProvider;
    private readonly ISubscriber _subscriber;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    
    /// <summary>
    /// Null while no loop runs; CancelUpdateThread cancels, disposes and clears it before the next
    /// loop gets a fresh one.
    /// </summary>
    private CancellationTokenSource? _updateCancellationTokenSource;

    public VisitorsQueueManager(IDeviceInfoProvider deviceInfoProvider, IVisitorsQueuesClient visitorsQueuesClient, IAppSettingsProvider appSettingsProvider, ISubscriber subscriber, IDeviceManager deviceManager)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _visitorsQueuesClient = visitorsQueuesClient;
        _appSettingsProvider = appSettingsProvider;
        _subscriber = subscriber;
        _deviceManager = deviceManager;
    }

    public void Start()
    {
        // Covers hardware that finished loading before the subscription below existed.
        if (_deviceManager.DevicesLoaded)
            OnDeviceHardwareLoaded(new DeviceHardwareLoaded());

        _subscriber.Subscribe<DeviceHardwareLoaded>(this, OnDeviceHardwareLoaded);
        _subscriber.Subscribe<VisitorsQueueItemsChangedMessage>(this, OnVisitorsQueueItemsChangedMessage);
    }

    private async Task UpdateThread(CancellationToken cancellationToken)
    {
        // Minutes between refreshes, read once per loop start; defaults to 10.
        var checkInterval = TimeSpan.FromMinutes(_appSettingsProvider.GetValueOrDefault("VisitorsQueueManager.CheckIntervalMinutes", 10));
        // Starts at Empty, so an unassigned queue at startup logs nothing and the first real id
        // logs "Monitor queue".
        var queueIdReported = Guid.Empty;

        while (!cancellationToken.IsCancellationRequested)
        {
            // Read again on every pass, so a changed variable takes effect on the next cycle
            // without restarting the loop.
            var queueId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid(VisitorsQueueIdVariableName);
            if (queueId != queueIdReported)
            {
                if (queueId == Guid.Empty)
                    _logger.Info("Stop monitoring.");
                else
                    _logger.Info("Monitor queue '{0}'.", queueId);
                queueIdReported = queueId;
            }

            // No queue assigned: the loop keeps running and waits, so a later assignment is picked
            // up.
            if (queueId == Guid.Empty)
            {
                await checkInterval.DelayWithTry(cancellationToken);
                continue;
            }

            await UpdateLedDisplay(queueId, cancellationToken);
            
            await checkInterval.DelayWithTry(cancellationToken);
        }
    }

    /// <summary>
    /// The try/catch is needed because this async void handler has no caller that could observe its
    /// exceptions.
    /// </summary>
    private async void OnVisitorsQueueItemsChangedMessage(VisitorsQueueItemsChangedMessage message)
    {
        try
        {
            // With CancellationToken.None this refresh is not stopped by CancelUpdateThread and
            // can overlap the loop's own refresh.
            await CheckVariableAndUpdateDisplay(CancellationToken.None);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error process VisitorsQueueItemsChangedMessage.");
        }
    }

    private async Task CheckVariableAndUpdateDisplay(CancellationToken cancellationToken)
    {
        var queueId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid(VisitorsQueueIdVariableName);
        if (queueId == Guid.Empty)
        {
            _logger.Warn("Queue is not assigned.");
            return;
        }
        await UpdateLedDisplay(queueId, cancellationToken);
    }

    private async Task UpdateLedDisplay(Guid queueId, CancellationToken cancellationToken)
    {
        var display = (ILedDisplay?)_deviceManager.FindDevice(DeviceFunctionalClass.LedDisplay);
        if (display == null)
        {
            _logger.Warn("No Led displays.");
            return;
        }

        // Client and display errors are logged and swallowed, so the polling loop goes on to its
        // next interval.
        try
        {
            await ReadAndDisplayItems(queueId, display, cancellationToken);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error read and display queue items.");
        }
    }

    private async Task ReadAndDisplayItems(Guid queueId, ILedDisplay display, CancellationToken cancellationToken)
    {
        // It asks for as many entries as the sign has lines (the end index is inclusive), newest
        // first, so each line shows one entry and older entries are left out.
        var items = await _visitorsQueuesClient.GetItems(queueId, 0, display.SupportedLines - 1, null, "CreatedDate.desc", cancellationToken);
        // For a 4-line sign, indices 0..3 request up to 4 items; a queue holding 2 items yields a
        // 2-element array.
        var lines = items.Items.Select(x => x.Text).ToArray();
        await display.Display(lines);
    }

    private async void OnDeviceHardwareLoaded(DeviceHardwareLoaded message)
    {
        try
        {
            var queueId = _deviceInfoProvider.TryGetDeviceVariableValueAsGuid(VisitorsQueueIdVariableName);
            if (queueId == Guid.Empty)
            {
                await CancelUpdateThread();
                return;
            }

            var display = _deviceManager.FindDevice(DeviceFunctionalClass.LedDisplay);
            if (display == null)
            {
                await CancelUpdateThread();
                _logger.Warn("No Led displays.");
                return;
            }

            // Cancelling first keeps at most one loop running; the early returns above also
            // cancel, so losing the queue id or the display stops polling.
            await CancelUpdateThread();
            _updateCancellationTokenSource = new CancellationTokenSource();
            // The token is also given to Task.Run, so a cancel before the task starts keeps it
            // from running at all.
            _ = Task.Run(async () => await UpdateThread(_updateCancellationTokenSource!.Token), _updateCancellationTokenSource.Token);
        }
        catch (Exception e)
        {
            _logger.Fatal(e, "Error process DeviceHardwareLoaded message.");
        }
    }

    private async Task CancelUpdateThread()
    {
        // Clearing the field makes a second call a no-op.
        if (_updateCancellationTokenSource != null)
        {
            await _updateCancellationTokenSource.CancelAsync();
            _updateCancellationTokenSource.Dispose();
            _updateCancellationTokenSource = null;
        }
    }
}
