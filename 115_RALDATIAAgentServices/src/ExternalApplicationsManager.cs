/*
 * Launches external applications named by device variables and keeps an observable list of entries
 * for them: launched processes, their child processes and, optionally, their individual windows.
 * OpenApplication parses the variable's command line and starts the process. On the first launch
 * it also starts a background MonitorProcesses loop, and a WMI watcher adds child processes as
 * they start. Each loop pass runs under _lock and repeats every _monitorProcessesInterval. It
 * discovers child processes and windows, refreshes captions, and stamps exited or hidden entries
 * in _closedApplications. Those entries are removed after _waitAfterAppCloseToHideButtonInterval.
 * CloseApplications stops the loop and closes every listed process.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Management;
using System.Windows;
using System.Windows.Threading;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.WINAPI;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;

namespace RALDATIA.Agent.Services;

public class ExternalApplicationsManager : IExternalApplicationsManager
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Passed to every AsyncLock.Lock call here, covering list changes from the monitor loop,
    /// OpenApplication, OnNewProcess and CloseApplications.
    /// </summary>
    private readonly SemaphoreSlim _lock = AsyncLock.CreateLockObject();
    /// <summary>
    /// Non-null while the monitor loop runs. OpenApplication creates it on the first successful
    /// launch, and CloseApplications cancels and clears it.
    /// </summary>
    private CancellationTokenSource? _cancellationTokenSource;
    /// <summary>
    /// Maps each entry to the UTC time it was first seen exited or hidden; the monitor loop removes
    /// the entry from the list once the delay has passed.
    /// </summary>
    private readonly Dictionary<ExternalApplication, DateTime> _closedApplications = new();

    /// <summary>
    /// Changed only through Application.Current.Dispatcher, so bound UI sees every change on its
    /// own thread.
    /// </summary>
    public ObservableCollection<ExternalApplication> ExternalApplications { get; } = new ();

    public ExternalApplicationsManager(IDeviceInfoProvider deviceInfoProvider, IAppSettingsProvider appSettingsProvider)
    {
        _deviceInfoProvider = deviceInfoProvider;
        // Both intervals are clamped to 100..10000 ms: a setting of 50 becomes 100, 20000 becomes
        // 10000, and a missing setting gives 1000.
        _monitorProcessesInterval = Math.Clamp(appSettingsProvider.GetValueOrDefault("Player.ExternalApplications.MonitorIntervalMs", 1000), 100, 10000);
        _waitAfterAppCloseToHideButtonInterval = Math.Clamp(appSettingsProvider.GetValueOrDefault("Player.ExternalApplications.WaitAfterAppCloseToHideButtonIntervalMs", 1000), 100, 10000);
    }

    /// <summary>
    /// Raised on the dispatcher just before an entry is launched while the list is empty.
    /// </summary>
    public event EventHandler? FirstItemWillBeAdded;

    /// <summary>
    /// Returns false if the variable is missing, its path is blank, the executable file does not
    /// exist, or no process is started. It returns true once the process is listed, even if
    /// WaitForInputIdle fails.
    /// </summary>
    public async Task<bool> OpenApplication(string variableName)
    {
        // Started before the launch so it is already listening when the process starts; it is
        // created once and then keeps running.
        StartProcessesWatcher();

        var appVariable = _deviceInfoProvider.DeviceVariables.FirstOrDefault(x => x.Type == DeviceVariableType.ExternalApplication && x.Name == variableName);

        if (appVariable == null)
        {
            _logger.Warn($"Variable '{variableName}' not found.");
            return false;
        }

        // Takes the first value of the variable; a value that is not a string becomes null and is
        // rejected as an empty path.
        var appPath = appVariable.Values.Values.FirstOrDefault() as string;

        if (string.IsNullOrWhiteSpace(appPath))
        {
            _logger.Warn($"Variable '{variableName}': path is empty.");
            return false;
        }

        // Item1 is the executable, Item2 the arguments, and options the settings parsed from
        // trailing JSON.
        var splitAppPath = ExternalApplicationCmdParser.SplitArgs(appPath);

        if (!File.Exists(splitAppPath.Item1))
        {
            _logger.Warn($"Path '{splitAppPath.Item1}' not found.");
            return false;
        }

        // первая уже добавляющаяся в таск-бар кнопка, должна показываться сразу, даже если в списке кнопок остается только она.
        // чтобы этого добиться, показываем кнопки:
        // - до запуска приложения
        // - 2 сек после его старта

        if (!ExternalApplications.Any())
        {
            // Awaited, so the handlers have run before the process is started.
            await Application.Current.Dispatcher.InvokeAsync(() => { this.FirstItemWillBeAdded?.Invoke(this, EventArgs.Empty); });
        }

        var dir = Path.GetDirectoryName(splitAppPath.Item1);

        // Runs with the executable's own folder as the working directory.
        var processStartInfo = new ProcessStartInfo(splitAppPath.Item1, splitAppPath.Item2)
        {
            UseShellExecute = true,
            WorkingDirectory = dir
        };

        var process = Process.Start(processStartInfo);

        if (process == null)
        {
            _logger.Warn($"Cannot start process '{appPath}'");
            return false;
        }

        // Only the first successful launch starts the loop; later launches reuse it until
        // CloseApplications clears the token source.
        if (_cancellationTokenSource == null)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            Task.Run(() => MonitorProcesses(_cancellationTokenSource.Token));
        }

        // Listed as a root entry with no parent; children found later share these options.
        AddExternalApplicationToListWithLock(process, true, splitAppPath.options, null);

        try
        {
            // Waits up to 2 s for the app to become idle. This fails for processes without a
            // message loop, so failure is only logged.
            process.WaitForInputIdle(2000);
        }
        catch (Exception ex)
        {
            _logger.Warn($"WaitForInputIdle failed: '{ex.Message}'");
        }

        return true;
    }

    /// <summary>
    /// Cancels the loop before closing, so a running pass can no longer add or remove entries
    /// afterwards.
    /// </summary>
    public void CloseApplications()
    {
        if (_cancellationTokenSource != null)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        // Snapshot taken outside the lock, then filtered inside it to entries that are still
        // listed.
        var appsToClose = ExternalApplications.ToArray();

        AsyncLock.Lock(_lock, () =>
        {
            appsToClose = appsToClose.Where(x => this.ExternalApplications.Contains(x)).ToArray();

            foreach (var externalApplication in appsToClose)
            {
                CloseApplication(externalApplication.Process);

                Application.Current.Dispatcher.Invoke(() => ExternalApplications.Remove(externalApplication));
            }
        });
    }

    /// <summary>
    /// Looks for a window in this order: the entry's own Hwnd, then the process main window after
    /// refreshing for up to 500 ms, then the first visible top-level window of the process. Errors
    /// are caught because async void would otherwise let them escape.
    /// </summary>
    public async void ActivateApplication(ExternalApplication application)
    {
        try
        {
            if (application.Hwnd == IntPtr.Zero)
            {
                await UpdateProcess(application, 500);
            }

            var window = application.Hwnd != IntPtr.Zero ? application.Hwnd : application.Process.MainWindowHandle;

            if (window == IntPtr.Zero)
            {
                window = SearchForMainChildWindows(application);
            }

            if (window == IntPtr.Zero)
            {
                _logger.Warn($"Cannot find MainWindow for application '{TryGetProcessName(application.Process)}'.");
                return;
            }

            User32.SetForegroundWindow(window);

            var state = User32.GetWindowPlacement(window);

            // Restores the window only when it is minimized, after it has been brought to the
            // foreground.
            if (state == ShowWindowFlags.SW_SHOWMINIMIZED || state == ShowWindowFlags.SW_MINIMIZE)
            {
                User32.ShowWindow(window, ShowWindowFlags.SW_RESTORE);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error Activate application.");
        }
    }

    /// <summary>
    /// Reading ProcessName fails once the process has exited; an empty name is returned instead.
    /// </summary>
    private string TryGetProcessName(Process process)
    {
        try
        {
            return process.ProcessName;
        }
        catch (Exception ex)
        {
            _logger.Warn(ex, "Cannot get process name.");
            return String.Empty;
        }
    }

    /// <summary>
    /// Closes gracefully when the process has a main window: it asks that window to close, then
    /// waits in 1 s WaitForExit steps for about 10 s, logging each step. Anything still running is
    /// killed together with its child processes, and Close releases the handle.
    /// </summary>
    private void CloseApplication(Process process)
    {
        if (process.MainWindowHandle != IntPtr.Zero)
        {
            process.CloseMainWindow();

            var start = DateTime.UtcNow;

            while (!process.HasExited && (DateTime.UtcNow - start).TotalSeconds < 10 && !process.WaitForExit(1000))
            {
                _logger.Warn($"Closing application '{process.ProcessName}'...");
            }
        }

        if (!process.HasExited)
        {
            _logger.Warn($"Kill application '{process.ProcessName}'.");

            process.Kill(true);
        }

        process.Close();
    }

    /// <summary>
    /// Window entries read their own window text and update Visible from it. Process entries
    /// refresh for up to 20 ms and use the main window title. The process name is used when the
    /// caption is empty.
    /// </summary>
    private async Task<string> GetCaption(ExternalApplication application)
    {
        string caption;

        if (application.Hwnd != IntPtr.Zero)
        {
            caption = User32.GetWindowText(application.Hwnd);

            application.Visible = User32.IsWindowVisible(application.Hwnd);
        }
        else
        {
            await UpdateProcess(application, 20);

            caption = application.Process.MainWindowTitle;
        }

        if (String.IsNullOrEmpty(caption))
        {
            caption = application.Process.ProcessName;
        }

        return caption;
    }

    /// <summary>
    /// Polls for a main window handle until one appears, the process exits, or waitMs passes. With
    /// 500 it re-reads the process every 50 ms. With 50 or less (20 from GetCaption) it makes one
    /// attempt and stops.
    /// </summary>
    private async Task UpdateProcess(ExternalApplication application, int waitMs)
    {
        var start = DateTime.UtcNow;

        application.Process.Refresh();

        while((DateTime.UtcNow - start).TotalMilliseconds < waitMs && !application.Process.HasExited && application.Process.MainWindowHandle == IntPtr.Zero)
        {
            application.UpdateProcess(Process.GetProcessById(application.Process.Id));

            if (application.Process.MainWindowHandle == IntPtr.Zero)
            {
                if (waitMs > 50)
                    await Task.Delay(50);
                else
                {
                    break;
                }
            }
        }

        // Parsed as A || (B && C): visible for a root entry with DoNotHideRootProcess, or, outside
        // per-window mode, when a main window exists. A non-root entry in per-window mode stays
        // hidden because its windows get their own entries.
        application.Visible = (application.RootProcess && application.Options.DoNotHideRootProcess) ||
                              !application.Options.ShowTaskButtonForEachWindow && application.Process.MainWindowHandle != IntPtr.Zero;

        // The flag makes the missing-handle trace appear only once per entry.
        if (application.Process.MainWindowHandle == IntPtr.Zero && !application.MainWindowHandleNotFoundReported)
        {
            var processName = application.Process.HasExited ? string.Empty : application.Process.ProcessName;

            _logger.Trace($"MainWindowHandle for process '{processName}' not found.");

            application.MainWindowHandleNotFoundReported = true;
        }
    }

    /// <summary>
    /// Queries WMI for processes whose parent id matches and recurses into each one, so all
    /// descendants are returned depth-first.
    /// </summary>
    private Process[] GetChildProcesses(Process process)
    {
        var children = new List<Process>();

        var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ParentProcessId=" + process.Id);

        var moc = searcher.Get();

        if (moc.Count > 0)
        {
            foreach (var mo in moc)
            {
                var childPid = (uint)mo["ProcessId"];

                var childProcess = Process.GetProcessById((int)childPid);

                children.Add(childProcess);

                children.AddRange(GetChildProcesses(childProcess));
            }
        }

        return children.ToArray();
    }

    /// <summary>
    /// Used by OpenApplication and OnNewProcess, which run outside the monitor loop; the loop
    /// itself already holds _lock and calls the unlocked overload.
    /// </summary>
    private void AddExternalApplicationToListWithLock(Process process, bool rootProcess, ExternalApplicationOptions options, ExternalApplication? root)
    {
        AsyncLock.Lock(_lock, () => AddExternalApplicationToList(process, rootProcess, options, root));
    }

    /// <summary>
    /// root only appears in the trace message; the new entry is built without it and has no window
    /// handle.
    /// </summary>
    private ExternalApplication AddExternalApplicationToList(Process process, bool rootProcess, ExternalApplicationOptions options, ExternalApplication? root)
    {
        var name = process.HasExited ? "HasExited" : process.ProcessName;

        _logger.Trace($"Start monitoring new process. Process name: {name}. Root: {root?.Caption}");

        var application = new ExternalApplication(process, null, rootProcess, options);

        Application.Current.Dispatcher.Invoke(() => ExternalApplications.Add(application));

        return application;
    }

    /// <summary>
    /// Adds a per-window entry built by SearchAndAddChildWindows; it runs inside the loop's lock.
    /// </summary>
    private void AddExternalApplicationToList(ExternalApplication application)
    {
        _logger.Trace($"Add button for new window. Caption: {application.Caption}. Class: {application.WindowClass}.");

        Application.Current.Dispatcher.Invoke(() => ExternalApplications.Add(application));
    }

    /// <summary>
    /// Each pass runs under _lock. Exceptions are logged so the loop keeps going, and the cancelled
    /// Delay exception is swallowed so the while condition ends the loop.
    /// </summary>
    private async Task MonitorProcesses(CancellationToken cancellationToken)
    {
        await Task.Yield();

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                await AsyncLock.Lock(_lock, async () =>
                {
                    SearchAndAddChildProcesses();

                    SearchAndAddChildWindows();

                    // An exited process, or an entry whose own window is hidden, is stamped for
                    // delayed removal. Any other entry has its process re-read and its caption
                    // refreshed.
                    foreach (var application in this.ExternalApplications)
                    {
                        if (application.Process.HasExited)
                        {
                            TryAddApplicationToCloseList(application,
                                $"Application '{application.Caption}' exited. Remove from app list. (in N seconds)");
                        }
                        else if (application.Hwnd != IntPtr.Zero && !User32.IsWindowVisible(application.Hwnd))
                        {
                            TryAddApplicationToCloseList(application,
                                $"Application '{application.Caption}' become not visible. Remove from app list.");
                        }
                        else
                        {
                            application.UpdateProcess(Process.GetProcessById(application.Process.Id));

                            var caption = await GetCaption(application);

                            if (!String.IsNullOrEmpty(caption))
                            {
                                application.Caption = caption;
                            }
                        }
                    }

                    // With the default 1000 ms, an entry stamped on one pass is removed on the
                    // first pass more than 1000 ms later, usually the second pass after detection.
                    foreach (var process in _closedApplications)
                    {
                        if ((DateTime.UtcNow - process.Value).TotalMilliseconds >
                            _waitAfterAppCloseToHideButtonInterval)
                        {
                            _logger.Trace($"Remove app '{process.Key.Caption}' from list after delay.");

                            await Application.Current.Dispatcher.InvokeAsync(() =>
                                ExternalApplications.Remove(process.Key));

                            _closedApplications.Remove(process.Key);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, $"Error in process monitoring. Message: {ex.Message}");
            }

            try
            {
                await Task.Delay(_monitorProcessesInterval, cancellationToken);
            }
            catch (Exception ex)
            {
            }
        }
    }

    /// <summary>
    /// Keeps the first detection time, so later passes do not restart the delay, and logs the
    /// message only once.
    /// </summary>
    private void TryAddApplicationToCloseList(ExternalApplication application, string message)
    {
        if (!_closedApplications.ContainsKey(application))
        {
            _closedApplications.Add(application, DateTime.UtcNow);

            _logger.Trace(message);
        }
    }

    /// <summary>
    /// Scans only entries with Root == null. Results are collected first and added afterwards,
    /// because adding while enumerating ExternalApplications would modify it mid-iteration.
    /// </summary>
    private void SearchAndAddChildProcesses()
    {
        var appProcesses = new List<Tuple<Process, ExternalApplicationOptions, ExternalApplication>>();

        foreach (var process in this.ExternalApplications.Where(x => x.Root == null))
        {
            var childProcesses = GetChildProcesses(process.Process);

            foreach (var childProcess in childProcesses)
            {
                appProcesses.Add(new Tuple<Process, ExternalApplicationOptions, ExternalApplication>(childProcess, process.Options, process));
            }
        }

        foreach (var process in appProcesses)
        {
            // Skips any descendant whose process id is already listed, including ones added by
            // OnNewProcess.
            if (this.ExternalApplications.All(x => x.Process.Id != process.Item1.Id))
            {
                AddExternalApplicationToList(process.Item1, false, process.Item2, process.Item3);
            }
        }
    }

    /// <summary>
    /// For entries in per-window mode, collects the process's top-level windows that are visible,
    /// have a caption and whose class is not excluded. Each one is added as an entry unless some
    /// entry already has that handle.
    /// </summary>
    private void SearchAndAddChildWindows()
    {
        var windows = new List<ExternalApplication>();

        foreach (var process in this.ExternalApplications.Where(x => x.Root == null && x.Options.ShowTaskButtonForEachWindow ))
        {
            var z = User32.GetDesktopWindow();
            var windowHandleInfo = new WindowHandleInfo(z);

            var childWindows = windowHandleInfo.FindChildren((uint)process.Process.Id);

            foreach (var childWindow in childWindows)
            {
                if (!process.Options.TaskButtonExcludeClass.Contains(childWindow.Class) &&
                    User32.IsWindowVisible(childWindow.Hwnd) && 
                    !String.IsNullOrEmpty(childWindow.Caption))
                {
                    // Builds a window entry linked to its parent entry, carrying the window's
                    // handle, caption and class.
                    windows.Add(new ExternalApplication(process, childWindow.Hwnd, childWindow.Caption, childWindow.Class));
                }
            }
        }

        foreach (var externalApplication in windows)
        {
            if (this.ExternalApplications.All(x => x.Hwnd != externalApplication.Hwnd))
            {
                AddExternalApplicationToList(externalApplication);
            }
        }
    }

    /// <summary>
    /// Returns the first visible top-level window of the process, or IntPtr.Zero when it has none.
    /// </summary>
    private IntPtr SearchForMainChildWindows(ExternalApplication application)
    {
        var z = User32.GetDesktopWindow();
        var windowHandleInfo = new WindowHandleInfo(z);

        var childWindows = windowHandleInfo.FindChildren((uint)application.Process.Id);

        foreach (var childWindow in childWindows)
        {
            if (User32.IsWindowVisible(childWindow.Hwnd))
            {
                return childWindow.Hwnd;
            }
        }

        return IntPtr.Zero;
    }

    /// <summary>
    /// Created once by StartProcessesWatcher; reset to null when starting fails, so the next
    /// OpenApplication tries again.
    /// </summary>
    ManagementEventWatcher? _processesWatcher;

    void StartProcessesWatcher()
    {
        if (_processesWatcher == null)
        {
            try
            {
                // Win32_ProcessStartTrace raises an event for each process started on the machine;
                // failure to subscribe is logged and leaves no watcher.
                var startWatch = new WqlEventQuery("SELECT * FROM Win32_ProcessStartTrace");

                _processesWatcher = new ManagementEventWatcher(startWatch);
                _processesWatcher.EventArrived += OnNewProcess;

                _processesWatcher.Start();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Error to start process watcher. Message: {ex.Message}.");

                _processesWatcher = null;
            }
        }
    }

    /// <summary>
    /// Clamped millisecond values set in the constructor: the loop period and the delay before a
    /// closed entry's button is removed.
    /// </summary>
    private readonly int _monitorProcessesInterval;
    private readonly int _waitAfterAppCloseToHideButtonInterval;

    /// <summary>
    /// Runs on the WMI event thread. It lists a new process only when its direct parent is already
    /// listed, giving it the parent's options. A process that exits before GetProcessById is logged
    /// and ignored.
    /// </summary>
    private void OnNewProcess(object sender, EventArrivedEventArgs e)
    {
        var parentProcessId = (uint)e.NewEvent.Properties["ParentProcessID"].Value;
        var processName = e.NewEvent.Properties["ProcessName"].Value;

        _logger.Trace($"New process started. Process name: {processName}.");

        var root = this.ExternalApplications.FirstOrDefault(x => x.Process.Id == parentProcessId);

        if (root != null)
        {
            Process? process = null;

            try
            {
                process = Process.GetProcessById((int)(uint)e.NewEvent.Properties["ProcessID"].Value);
            }
            catch (Exception ex)
            {
                _logger.Trace(ex, $"Cannot get process. Process name: {processName}. Message: {ex.Message}");
            }

            if (process != null)
            {
                AddExternalApplicationToListWithLock(process, false, root.Options, root);
            }
        }
    }
}
