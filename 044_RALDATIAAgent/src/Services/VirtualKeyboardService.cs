/*
 * Drives an external virtual keyboard process. Public calls become ControlVkCommand items in a
 * concurrent queue, and a background loop started by Create runs them one at a time. For Create
 * with no running process it starts the executable; otherwise it sends over a named pipe, and when
 * sending fails it restarts the process with the last Create arguments and resends. Queuing a
 * command marks queued commands of the same type as skipped. Window moves and resizes become
 * AdjustPosition commands via a 10 ms timer. Content updates, new play items and window closing
 * queue Exit and dispose the service after it is sent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.Shared.NamedPipe;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Player.ContentPlayer;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.Agent.Services
{
    public class VirtualKeyboardService : IVirtualKeyboardService, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Set in the constructor to VirtualKeyBoard.exe in the directory of the assembly that
        /// calls the constructor.
        /// </summary>
        private readonly string _vkbExePath;
        private readonly string _vkbProcessName = "VirtualKeyBoard";
        private readonly string _vkbExeName = "VirtualKeyBoard.exe";

        /// <summary>
        /// Guards the _adjustPosition flag and the one-time creation of the queue loop's
        /// cancellation source.
        /// </summary>
        private readonly Lock _sync = new Lock();

        private readonly IScheduler _scheduler;
        private readonly IDownloadService _downloadService;
        /// <summary>
        /// Set by window state, size and location events and cleared by the timer tick once an
        /// AdjustPosition command is queued.
        /// </summary>
        private bool _adjustPosition;
        private bool _subscribed;
        /// <summary>
        /// Set by the external close handlers right after queuing Exit; Run reads it after sending
        /// Exit to decide whether to call Dispose.
        /// </summary>
        private bool _disposeAfterExitCommand;
        /// <summary>
        /// UTC time of the last Exit sent; Run waits until a full second has passed since then. The
        /// MinValue start means the first command never waits.
        /// </summary>
        private DateTime _lastExitCommandExecuted = DateTime.MinValue;
        private IWindow _subscribedWindow;
        private DispatcherTimer _adjustEventsTimer;
        /// <summary>
        /// Kept so that a failed send can restart the keyboard process with the same command line
        /// as the last Create.
        /// </summary>
        private ControlVkCommand _lastCreateCommand;
        private ControlVkCommandType? _lastQueuedCommandType; // Used to prevent mass send new requests while queue is not processed
        /// <summary>
        /// Non-null only between Create and Dispose; QueueCommand ignores every command while it is
        /// null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private readonly ConcurrentQueue<CommandQueueItem> _commandsQueue = new ConcurrentQueue<CommandQueueItem>();
        /// <summary>
        /// Released once per enqueued item, including items later marked Skip, so the loop wakes
        /// once for each.
        /// </summary>
        private readonly SemaphoreSlim _commandsQueueSignal = new SemaphoreSlim(0);

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Last reported input-active state per window id, written by InputActive and read by
        /// FocusChanged.
        /// </summary>
        private readonly Dictionary<int, bool> _inputActive = new Dictionary<int, bool>();

        /// <summary>
        /// Cancels the pending delayed Open or Hide when a newer one is requested.
        /// </summary>
        private CancellationTokenSource _ctsHideOpenThrottling;
        private readonly SemaphoreSlim _ctsHideOpenLock = AsyncLock.CreateLockObject();
        /// <summary>
        /// Times of commands run in roughly the last two seconds, used by the loop to slow down
        /// when more than 10 pile up.
        /// </summary>
        private readonly List<DateTime> _processedCommandsDateTimes = new List<DateTime>();
        #endregion

        #region Public events
        public event EventHandler OnClosed;
        /// <summary>
        /// Should not be used in content
        /// </summary>
        public event EventHandler OnExited;
        #endregion

        #region Public methods

        public VirtualKeyboardService(IScheduler scheduler, IDownloadService downloadService)
        {
            _scheduler = scheduler;
            _downloadService = downloadService;
            // Assembly.GetCallingAssembly returns the assembly whose code called this constructor,
            // so the executable is expected next to that assembly.
            var entryDir = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            _vkbExePath = Path.Combine(entryDir, _vkbExeName);
        }

        public void Close()
        {
            QueueCommand(ControlVkCommand.Close());
        }

        public void SetTheme(KeyboardThemeDto theme)
        {
            QueueCommand(ControlVkCommand.SetTheme(theme));
        }

        /// <summary>
        /// Subscribes to window and content events, starts the queue loop once per cancellation
        /// source, then on the UI thread replaces the position timer and queues Create with the
        /// player window's screen origin and size. Dispatcher.Invoke blocks the caller until that
        /// runs. With no player window the origin is (100, 100) and the size comes from the primary
        /// screen: on 1920x1080 that is width 1720 and height 1080 - 200 - 300 = 580.
        /// </summary>
        public void Create(CreateKeyboardDto dto)
        {
            Subscribe();
            using (_sync.EnterScope())
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    Task.Run(() => ProcessCommandQueue(_cancellationTokenSource.Token));
                }
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The previous timer is stopped before it is replaced, so repeated Create calls
                // leave only one timer ticking.
                _adjustEventsTimer?.Stop();
                _adjustEventsTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(10)
                };
                _adjustEventsTimer.Tick += OnAdjustPositionTimer;
                _adjustEventsTimer.Start();
                var playerWindow = BasePlayer.MainPlayerWindow;
                var orig = playerWindow?.PointToScreen(new Point(0,0)) ?? new Point(100, 100);
                var width = playerWindow?.ActualWidth ?? SystemParameters.PrimaryScreenWidth - 2 * orig.X;
                var height = playerWindow?.ActualHeight ?? SystemParameters.PrimaryScreenHeight - 2 * orig.Y - 300;
                QueueCommand(ControlVkCommand.Create(dto, (int)orig.X, (int)orig.Y, (int)width, (int)height));
            });
        }

        private void OnDownloadServiceContentPreviewDownloaded(object sender, ContentPreviewDownloadedEventArgs e)
        {
            CloseByExternalEvent();
        }

        private void OnDownloadServiceContentUpdated(object sender, ContentUpdatedEventArgs e)
        {
            CloseByExternalEvent();
        }

        private void OnSchedulerPlayItem(object sender, PlayItemEventArgs e)
        {
            CloseByExternalEvent();
        }

        /// <summary>
        /// Exit is queued first and the flag set afterwards; Run reads the flag only after sending,
        /// so the service disposes itself once the keyboard has been told to exit.
        /// </summary>
        public void CloseByExternalEvent()
        {
            QueueCommand(ControlVkCommand.Exit());
            _disposeAfterExitCommand = true;
        }

        private void OnMainPlayerWindowClosed(object sender, EventArgs e)
        {
            QueueCommand(ControlVkCommand.Exit());
            _disposeAfterExitCommand = true;
        }

        private void OnMainPlayerWindowStateChanged(object sender, EventArgs e)
        {
            AdjustPosition();
        }

        /// <summary>
        /// Runs every 10 ms on the UI thread. Any number of window events within one tick collapse
        /// into a single AdjustPosition command with the current bounds. If reading the window
        /// throws, for example when there is no main window, the flag stays set and the next tick
        /// tries again.
        /// </summary>
        private void OnAdjustPositionTimer(object sender, EventArgs eventArgs)
        {
            using (_sync.EnterScope())
            {
                if(!_adjustPosition) return;

                try
                {
                    var playerWindow = BasePlayer.MainPlayerWindow;
                    var orig = playerWindow.PointToScreen(new Point(0, 0));
                    QueueCommand(ControlVkCommand.AdjustPosition((int)orig.X, (int)orig.Y, (int)playerWindow.ActualWidth, (int)playerWindow.ActualHeight));
                    _adjustPosition = false;
                }
                catch (Exception)
                {
                }
            }
        }

        protected void AdjustPosition()
        {
            using (_sync.EnterScope())
            {
                _adjustPosition = true;
            }
        }

        public void Open()
        {
            QueueCommand(ControlVkCommand.Open());
        }

        public void Hide()
        {
            QueueCommand(ControlVkCommand.Hide());
        }

        public void SetLanguage(string lang)
        {
            QueueCommand(ControlVkCommand.SetLanguage(lang));
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Example: with Open, Hide and Open queued, the first Open is marked Skip when the second
        /// arrives, so the loop runs Hide and then the newest Open.
        /// </summary>
        private void QueueCommand(ControlVkCommand command)
        {
            if (_cancellationTokenSource == null) return; // Check that vkb was created

            var sameCommands = _commandsQueue.Where(x => x.Command.Command == command.Command).ToArray();
            if (sameCommands.Length > 0)
            {
                _logger.Trace($"Mark to skip {sameCommands.Length} previous the same commands.");
                foreach (var sameCommand in sameCommands)
                {
                    sameCommand.Skip = true;
                }
            }

            _commandsQueue.Enqueue(new CommandQueueItem(command));
            // Read by FocusChanged to avoid queuing the same Open or Hide twice in a row.
            _lastQueuedCommandType = command.Command;
            _logger.Trace($"New keyboard command {command.Command} added to queue. Size: " + _commandsQueue.Count);
            
            _commandsQueueSignal.Release();
        }

        /// <summary>
        /// Runs on the queue loop's thread and blocks it with sleeps. It waits out the rest of one
        /// second after an Exit: a command 300 ms after Exit sleeps 700 ms. A Create with no
        /// running process starts the executable and returns without using the pipe. An Exit with
        /// no process only raises OnExited. Any other command is sent over the pipe. After Exit it
        /// records the time, disposes if requested and raises OnExited. On a failed send it kills
        /// the process tree, restarts it with the last Create arguments and resends the command
        /// once.
        /// </summary>
        private void Run(ControlVkCommand command)
        {
            var deltaMsAfterExit = (int)(DateTime.UtcNow - _lastExitCommandExecuted).TotalMilliseconds;
            if (deltaMsAfterExit > 0 && deltaMsAfterExit < 1000)
            {
                _logger.Trace("Wait after keyboard exit");
                Thread.Sleep(1000 - deltaMsAfterExit);
                _logger.Trace("Wait after keyboard exit done");
            }
            if (command.Command == ControlVkCommandType.Create)
            {
                // Remembered even when the process already exists, in which case the Create is
                // sent over the pipe like any other command.
                _lastCreateCommand = command;
                if (Process.GetProcessesByName(_vkbProcessName).FirstOrDefault() == null)
                {
                    Run(command.ConvertToString());
                    // Waits one second after starting the process before the next command is
                    // handled.
                    Thread.Sleep(1000);
                    return;
                }
            }
            else if (command.Command == ControlVkCommandType.Exit && Process.GetProcessesByName(_vkbProcessName).FirstOrDefault() == null)
            {
                _logger.Trace("Already exited");
                OnExited?.Invoke(this, EventArgs.Empty);
                return;
            }

            var sent = NamedPipeClient.SendData(Constants.NamedPipeKeyboardName, command);

            if (command.Command == ControlVkCommandType.Exit)
            {
                _lastExitCommandExecuted = DateTime.UtcNow;
                if (_disposeAfterExitCommand)
                {
                    Dispose();
                }
                OnExited?.Invoke(this, EventArgs.Empty);
                return;
            }

            if (!sent) //Means VKB process not exists or crashed
            {
                _logger.Trace("Send failed");
                var proc = Process.GetProcessesByName(_vkbProcessName).FirstOrDefault();
                if (proc != null && !proc.HasExited)
                {
                    _logger.Trace("Kill keyboard process");
                    // Passing true kills the whole process tree, then the code waits half a second
                    // before starting a new instance.
                    proc.Kill(true);
                    Thread.Sleep(500);
                }
                Run(_lastCreateCommand.ConvertToString());
                Thread.Sleep(1000);

                // Resend last request
                if (command.Command != ControlVkCommandType.Create)
                {
                    _logger.Trace("Resend last command");
                    // The resend's result is ignored; a second failure is not retried.
                    NamedPipeClient.SendData(Constants.NamedPipeKeyboardName, command);
                }
            }

            // OnClosed is raised for Close whether the first send or the resend delivered it.
            if(command.Command == ControlVkCommandType.Close) OnClosed?.Invoke(this, EventArgs.Empty);
        }

        private void Run(string arguments)
        {
            var dir = Path.GetDirectoryName(_vkbExePath);            
            Debug.Assert(dir != null, "dir != null");
            _logger.Trace("Run keyboard commandline: " + arguments);
            // Starts the executable with the command line built by ControlVkCommand, using its own
            // folder as the working directory and shell execute.
            Process.Start(new ProcessStartInfo { Arguments = arguments, WorkingDirectory = dir, FileName = _vkbExePath, UseShellExecute = true});
        }

        /// <summary>
        /// The state is always recorded, but only the focused window opens or hides the keyboard,
        /// and that goes through the 200 ms throttle.
        /// </summary>
        public void InputActive(int windowId, bool active, bool focused)
        {
            _inputActive[windowId] = active;
            if (focused)
            {
                if (active)
                {
                    OpenWithThrottling();
                }
                else
                {
                    HideWithThrottling();
                }
            }
        }

        public void FocusChanged(int windowId)
        {
            // A window that never reported input, or reported it inactive, maps to Hide. Nothing
            // is queued when the result equals the last queued command type, for example Hide
            // again right after a Hide.
            var state = _inputActive.TryGetValue(windowId, out var value) && value ? ControlVkCommandType.Open : ControlVkCommandType.Hide;
            if(state == _lastQueuedCommandType) return;
            if (state == ControlVkCommandType.Open)
            {
                Open();
            }
            else
            {
                Hide();
            }
        }
                
        /// <summary>
        /// Runs until the token is cancelled; a cancelled WaitAsync throws, which ends the task.
        /// Skipped items are dropped without counting. Each run command is followed by a 50 ms
        /// pause, and errors are logged so the loop continues. Example: an 11th command run within
        /// two seconds triggers an extra 500 ms pause.
        /// </summary>
        private async Task ProcessCommandQueue(CancellationToken cancellationToken = default)
        {
            while(!cancellationToken.IsCancellationRequested)
            {
                await _commandsQueueSignal.WaitAsync(cancellationToken);
                _commandsQueue.TryDequeue(out var command);
                if (command == null)
                {
                    continue;
                }

                if (command.Skip)
                {
                    continue;
                }
                _processedCommandsDateTimes.Add(DateTime.Now);
                try
                {
                    Run(command.Command);
                    await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(50, cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, $"Error occurred. Message: {ex.Message}");
                }

                var minDateTime = DateTime.Now.AddSeconds(-2);
                var itemsToRemove = _processedCommandsDateTimes.Where(x => x < minDateTime).ToArray();
                foreach (var itemToRemove in itemsToRemove)
                {
                    _processedCommandsDateTimes.Remove(itemToRemove);
                }
                if (_processedCommandsDateTimes.Count > 10)
                {
                    _logger.Warn("Too much commands. Sleep for 500ms.");
                    await RALDATIA.Common.Extensions.TaskExtensions.DelayWithTry(500, cancellationToken);
                }
                command = null;
            }
        }

        private void OpenWithThrottling()
        {
            OpenHideWithThrottling(true);
        }

        private void HideWithThrottling()
        {
            OpenHideWithThrottling(false);
        }

        /// <summary>
        /// Each call cancels the previous pending call's 200 ms delay and starts its own, so only
        /// the last request in a burst is queued. Example: Open at 0 ms and Hide at 120 ms queue
        /// only Hide, at about 320 ms. The cancelled delay throws TaskCanceledException, which ends
        /// that call silently.
        /// </summary>
        private void OpenHideWithThrottling(bool open)
        {
            Task.Run(async () =>
            {
                var cancellationToken = CancellationToken.None;
                AsyncLock.Lock(_ctsHideOpenLock, () =>
                {
                    _ctsHideOpenThrottling?.Cancel();
                    _ctsHideOpenThrottling?.Dispose();
                    _ctsHideOpenThrottling = new CancellationTokenSource();
                    cancellationToken = _ctsHideOpenThrottling.Token;
                });
                try
                {
                    await Task.Delay(200, cancellationToken);
                    QueueCommand(open ? ControlVkCommand.Open() : ControlVkCommand.Hide());
                }
                catch (TaskCanceledException)
                {
                }
            });
        }

        private void Subscribe()
        {
            // A second Create with the same main window does nothing here. If the main window has
            // changed, every handler is removed first so scheduler and download events are never
            // attached twice.
            if (_subscribed && _subscribedWindow == BasePlayer.MainPlayerWindow) return;
            if (_subscribed)
            {
                Unsubscribe();
            }
            if (BasePlayer.MainPlayerWindow != null)
            {
                BasePlayer.MainPlayerWindow.StateChanged += OnMainPlayerWindowStateChanged;
                BasePlayer.MainPlayerWindow.Closed += OnMainPlayerWindowClosed;
                BasePlayer.MainPlayerWindow.SizeChanged += OnMainPlayerWindowStateChanged;
                BasePlayer.MainPlayerWindow.LocationChanged += OnMainPlayerWindowStateChanged;
                _subscribedWindow = BasePlayer.MainPlayerWindow;
            }
            _scheduler.PlayItem += OnSchedulerPlayItem;
            _downloadService.ContentUpdated += OnDownloadServiceContentUpdated;
            _downloadService.ContentPreviewDownloaded += OnDownloadServiceContentPreviewDownloaded;
            _subscribed = true;
        }

        /// <summary>
        /// Detaches from the stored window rather than the current main window, so handlers come
        /// off the window they were added to.
        /// </summary>
        private void Unsubscribe()
        {
            if (_subscribedWindow != null)
            {
                _subscribedWindow.StateChanged -= OnMainPlayerWindowStateChanged;
                _subscribedWindow.Closed -= OnMainPlayerWindowClosed;
                _subscribedWindow.SizeChanged -= OnMainPlayerWindowStateChanged;
                _subscribedWindow.LocationChanged -= OnMainPlayerWindowStateChanged;
                _subscribedWindow = null;
            }
            _scheduler.PlayItem -= OnSchedulerPlayItem;
            _downloadService.ContentUpdated -= OnDownloadServiceContentUpdated;
            _downloadService.ContentPreviewDownloaded -= OnDownloadServiceContentPreviewDownloaded;
            _subscribed = false;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Called directly or by Run after an Exit. It clears pending commands, removes
        /// subscriptions, stops the queue loop and the position timer, and nulls the cancellation
        /// source so later commands are ignored until the next Create. The keyboard process is not
        /// stopped here.
        /// </summary>
        public void Dispose()
        {
            _disposeAfterExitCommand = false;
            _lastQueuedCommandType = null;
            _commandsQueue.Clear();
            Unsubscribe();
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
            _adjustEventsTimer?.Stop();
            _adjustEventsTimer = null;
        }

        #endregion

        /// <summary>
        /// Skip is set by QueueCommand when a newer command of the same type is queued; the loop
        /// then drops the item without running it.
        /// </summary>
        private class CommandQueueItem
        {
            public CommandQueueItem(ControlVkCommand command)
            {
                Command = command;
            }

            public ControlVkCommand Command { get; }
            public bool Skip { get; set; }
        }
    }
}
