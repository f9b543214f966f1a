/*
 * Decides about once per second what the player should show and raises PlayItem whenever that
 * choice changes. Start attaches an empty handler to the monitor power event on the UI dispatcher
 * and launches SchedulerThread, which runs until Stop cancels its token. Every 20 seconds the loop
 * reads the monitor state and applies non-working days and working times, powering monitors on or
 * off via the device manager. While the screen should be off, it plays an out-of-working-hours
 * marker. Otherwise priority content beats the highest-priority scheduled item, with the
 * screensaver or a no-item marker as fallback.
 */
using System.Windows; 
using RALDATIA.Agent.GalraNoClient.Models;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.WindowsAPICodePack.ApplicationServices;
using GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations;
using NLog;
using PowerManager = Microsoft.WindowsAPICodePack.ApplicationServices.PowerManager;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.ScheduleManagement.Domain.Shared;
using RALDATIA.Agent.BusinessLogic;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Messages;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using ScheduleItem = RALDATIA.Agent.Shared.Models.ScheduleItem;

namespace RALDATIA.Agent.Services;

public class Scheduler : RALDATIA.Common.ObservableObject, IScheduler, IDeviceStatusProvider
{
    #region Fields and Props

    private CancellationTokenSource _cancellationTokenSource;
    private readonly IDeviceManager _deviceManager;
    private readonly IDownloadQueue _downloadQueue;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private ScheduleItem            _currentScheduleItem;
    private bool                    _isSleeping;

    private readonly           TimeSpan _monitorStateCheckTimeout = TimeSpan.FromSeconds(20);
    private readonly global::NLog.Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Holds the UTC time of the last ClosePriorityContent call. MinValue means priority content
    /// with any start date is eligible.
    /// </summary>
    private DateTime _closePriorityContentClicked = DateTime.MinValue;

    /// <summary>
    /// Set by ProcessMonitorOnOff to the inverse of the desired screen state; SetProperty raises
    /// change notification for bindings.
    /// </summary>
    public bool IsSleeping
    {
        get => _isSleeping;
        set => SetProperty(ref _isSleeping, value);
    }

    private bool IsStarted => _cancellationTokenSource != null;

    private RALDATIA.Agent.Shared.Models.Schedule Schedule => _deviceInfoProvider.Schedule;

    /// <summary>
    /// The getter re-evaluates the schedule whenever one exists, and EvaluateContentToPlay sets
    /// this property, so reading it can itself raise PropertyChanged. With no schedule it returns
    /// the last stored item.
    /// </summary>
    public ScheduleItem CurrentScheduleItem
    {
        get
        {
            if (Schedule != null) EvaluateContentToPlay();
            return _currentScheduleItem;
        }
        protected set => SetProperty(ref _currentScheduleItem, value);
    }

    #endregion

    public Scheduler(IDeviceManager deviceManager, IDeviceInfoProvider deviceInfoProvider, IDownloadQueue downloadQueue)
    {
        _deviceManager = deviceManager;
        _deviceInfoProvider = deviceInfoProvider;
        _downloadQueue = downloadQueue;
    }

    #region Events

    public event EventHandler<PlayItemEventArgs> PlayItem;

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns at once when already started. The returned task completes after the dispatcher call;
    /// the loop itself is not awaited.
    /// </summary>
    public async Task Start()
    {
        if (IsStarted)
        {
            return;
        }

        await Application.Current.Dispatcher.InvokeAsync(() =>
        {
            PowerManager.IsMonitorOnChanged += (x, _) => //Убран для того чтобы не отключать экран
            {
            };
        });
        _cancellationTokenSource = new CancellationTokenSource();
        Task.Run(() => SchedulerThread(_cancellationTokenSource.Token));
    }

    public void Stop()
    {
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }
    }

    public void InteractionReceived()
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// playingItem holds the last announced choice and lastStateScreenOn starts as true.
    /// prevMonitorCheckTime starts at MinValue, which forces a monitor check on the first pass.
    /// </summary>
    private async Task SchedulerThread(CancellationToken cancellationToken)
    {
        ContentToPlay playingItem = null;
        var           lastStateScreenOn = true;
        var prevMonitorCheckTime = DateTime.MinValue;
        while (true)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }

            // With the 20 s timeout, the check runs on the first iteration and then about every
            // twentieth one-second iteration; between checks the last state is reused.
            if (DateTime.UtcNow - prevMonitorCheckTime > _monitorStateCheckTimeout)
            {
                prevMonitorCheckTime = DateTime.UtcNow;
                // The actual monitor state is read first so that ProcessMonitorOnOff only switches
                // monitors when it differs from the desired state.
                lastStateScreenOn = PowerManager.IsMonitorOn;
                lastStateScreenOn = ProcessMonitorOnOff(lastStateScreenOn);
            }

            ContentToPlay contentToPlay;

            // When the screen should be off, this full-screen marker replaces any scheduled or
            // priority content.
            if (!lastStateScreenOn)
            {
                contentToPlay = new ContentToPlay(PlayItemEventArgs.OutOfWorkingHoursContentIdValue, ContentType.Unknown, null, ContentPlayType.FullScreen);
            }
            else
            {               
                contentToPlay = Schedule != null ? EvaluateContentToPlay() : null;
            }

            // Reached both when nothing is due and when there is no schedule at all; the
            // screensaver is preferred over the no-item marker.
            if (contentToPlay == null)
            {
                contentToPlay = Schedule?.ScreenSaver != null
                    ? new ContentToPlay(Schedule.ScreenSaver.ContentId, Schedule.ScreenSaver.ContentType, Schedule.ScreenSaver.ContentParameter, ContentPlayType.FullScreen)
                    : new ContentToPlay(PlayItemEventArgs.NoItemContentIdValue, ContentType.Unknown, null, ContentPlayType.FullScreen);;
            }

            // Announces only when the choice differs from the last announced one, as judged by
            // ContentToPlay.Equals, and its content is not still downloading. Because playingItem
            // is left unchanged, a downloading item is retried on the next pass.
            if ((playingItem == null   ||    !contentToPlay.Equals(playingItem)) && !_downloadQueue.IsContentDownloading(contentToPlay.Type, contentToPlay.Id))
            {
                playingItem = contentToPlay; //Чтобы идентифицировать когда ничего не проигрывается
                _logger.Trace($"Play item '{contentToPlay.Id}', type '{contentToPlay.Type}', parameter '{contentToPlay.Parameter}', playType '{contentToPlay.ContentPlayType}'");
                PlayItem?.Invoke(this, new PlayItemEventArgs(contentToPlay.Id, contentToPlay.Type, contentToPlay.Parameter, contentToPlay.ContentPlayType, contentToPlay.AllowClosing));
                // Notifies listeners so they read CurrentScheduleItem again, which recomputes it
                // through the getter.
                OnPropertyChanged(nameof(CurrentScheduleItem));
            }

            // Waits about a second between passes; cancellation is acted on by the check at the
            // top of the loop.
            await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(1000, cancellationToken);
        }
    }

    /// <summary>
    /// Compares the desired state from EvaluateScreenOn with the given monitor state and switches
    /// every monitor only when they differ. It returns the desired state in either case.
    /// </summary>
    private bool  ProcessMonitorOnOff(bool lastStateScreenOn)
    {
        var screenOn = EvaluateScreenOn();
        if (screenOn != lastStateScreenOn)
        {
            lastStateScreenOn = screenOn;
            foreach (var monitor in _deviceManager.GetMonitors())
            {
                if (lastStateScreenOn)
                {
                    monitor.PowerOn();
                }
                else
                {
                    monitor.PowerOff();
                }
            }
        }

        IsSleeping = !lastStateScreenOn;
        return lastStateScreenOn;
    }

    /// <summary>
    /// Order matters here. A listed non-working day turns the screen off even when no working times
    /// exist. An empty working-times list means always on. Otherwise the screen is on if any
    /// working time matches the current local time.
    /// </summary>
    private bool EvaluateScreenOn()
    {
        if (_deviceInfoProvider.NonWorkingDays.Any(d => d.Date == DateTime.Now.Date))
        {
            return false;
        }

        if (!_deviceInfoProvider.WorkingTimes.Any())
        {
            return true;
        }

        foreach (var workingTime in _deviceInfoProvider.WorkingTimes.EmptyIfNull())
        {
            if (WorkingTimeLogic.ShouldWork(workingTime, DateTime.Now))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Among schedule items that should play now, keeps the one with the highest Priority. Because
    /// the comparison is strict, an item with equal priority does not replace the earlier one in
    /// the list.
    /// </summary>
    private ContentToPlay EvaluateContentToPlay()
    {
        ScheduleItem currentScheduleItem = null;
        foreach (var item in Schedule.ScheduleItems.EmptyIfNull())
        {
            // DateTime.Now is relabelled as UTC without conversion, so ShouldPlay receives the
            // local clock value marked as UTC.
            if (ScheduleItemLogic.ShouldPlay(item, DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc)))
            {
                if (currentScheduleItem == null || (currentScheduleItem.Priority < item.Priority))
                {
                    currentScheduleItem = item;
                }
            }
        }

        CurrentScheduleItem = currentScheduleItem;

        // Priority content counts only if it has a start date later than the last close click.
        var availablePriorityContent = _deviceInfoProvider.PriorityContent.EmptyIfNull()
            .Where(x => x.StartPlayDate != null)
            .Where(x => x.StartPlayDate > _closePriorityContentClicked)
            .ToArray();

        ContentToPlay contentToPlay;
        if (availablePriorityContent.Any())
        {
            // The latest start date wins. Ties are ordered by IsAllGroups, and false sorts before
            // true. For example, of two items starting at the same moment, the one with
            // IsAllGroups false is chosen.
            var priorityContentLatestStartDate = availablePriorityContent.Max(x => x.StartPlayDate.Value);

            var startPriorityContent = availablePriorityContent
                .Where(x => x.StartPlayDate == priorityContentLatestStartDate)
                .OrderBy(x => x.IsAllGroups)
                .First();

            // Priority content carries no parameter but passes on its AllowClosing flag.
            contentToPlay = new ContentToPlay(startPriorityContent.ContentId, startPriorityContent.ContentType, null, ContentPlayType.FullScreenPriority)
            {
                AllowClosing = startPriorityContent.AllowClosing
            };
        }
        else if (currentScheduleItem != null)
        {
            contentToPlay = new ContentToPlay(currentScheduleItem.ContentId, currentScheduleItem.ContentType, currentScheduleItem.ContentParameter, ContentPlayType.Scheduled);
        }
        else
            contentToPlay = null;

        return contentToPlay;
    }
    
    /// <summary>
    /// Records the click in UTC; EvaluateContentToPlay then skips priority content whose start date
    /// is not after this moment.
    /// </summary>
    public void ClosePriorityContent()
    {
        _closePriorityContentClicked = DateTime.UtcNow;
    }
    #endregion
}
