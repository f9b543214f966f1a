/*
 * Runs the keyboard as a single-instance WPF application that takes commands over a named pipe and
 * drives one VirtualKeyboard window. OnStartup sets up logging first. If the named mutex already
 * exists, it hands the arguments to CommandLineParser and exits. Otherwise it takes the mutex,
 * starts a 10-second timer that ends the process once a watched process is gone, applies the
 * arguments, and starts the pipe server with ProcessCommand as its callback. ProcessCommand runs
 * each command on the UI dispatcher and replaces, reconfigures or shuts down the window held in
 * _keyboard.
 */
using RALDATIA.Agent.Shared.NamedPipe;
using Sellaza.BaseLibWpf.Display;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VirtualKeyboardLibrary.Control;
using NLog;

namespace VirtualKeyboardLibrary
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held from startup until exit, so its existence is what makes a later launch act as a
        /// second instance.
        /// </summary>
        private Mutex _mutex;
        private NamedPipeServer _server;
        private CancellationTokenSource _token;
        private VirtualKeyboard _keyboard;
        /// <summary>
        /// Checks the watched process every 10 seconds until VkSimpleStart stops it for the rest of
        /// the run.
        /// </summary>
        private DispatcherTimer _stateControlTimer;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Timer handler that ends the process with code 0 when no process with the name below is
        /// running.
        /// </summary>
        void CheckPlayerNotClosed(object sender, EventArgs e)
        {
            var pr = Process.GetProcessesByName("evberia.player").FirstOrDefault();
            if (pr == null)
            {
                Environment.Exit(0);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            var strWorkPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Loads the logging configuration from the assembly's folder before anything in this
            // run logs.
            LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(strWorkPath + "\\NLog.keyboard.config");

            // Only the existence of the named mutex is tested, and the opened handle is discarded.
            if (Mutex.TryOpenExisting(Constants.MutexName, out _))
            {
                // Second instance just process command line params and exit
                var result = CommandLineParser.Process(e.Args, null);
                // The parser's return value becomes the process exit code, and startup goes no
                // further.
                Environment.Exit(result);
            }

            // Created owned, so this instance holds it until CloseMutexHandler or the Exit command
            // closes it.
            _mutex = new Mutex(true, Constants.MutexName);

            Exit += new ExitEventHandler(CloseMutexHandler);
            TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(LogUnobservedTaskException);

            base.OnStartup(e);

            _stateControlTimer = new DispatcherTimer();
            _stateControlTimer.Interval = TimeSpan.FromSeconds(10);
            _stateControlTimer.Tick += CheckPlayerNotClosed;
            _stateControlTimer.Start();

            _logger.Trace("Started with args: " + string.Join(' ', e.Args));
            // Arguments are applied through this instance before the pipe server starts, so they
            // take effect before any pipe command.
            CommandLineParser.Process(e.Args, this);

            _server = new NamedPipeServer();
            _token = new CancellationTokenSource();
            // The server gets ProcessCommand as its handler and the token that OnExit and the Exit
            // command cancel.
            _server.Start(Constants.NamedPipeName, ProcessCommand, _token.Token);
            _logger.Trace("OnStartup completed");
        }

        protected virtual void CloseMutexHandler(object sender, EventArgs e)
        {
            _mutex?.Close();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the body on the UI thread and blocks the caller until it
        /// finishes. Objects other than ControlVkCommand are ignored. An exception in any case is
        /// logged by its message and not rethrown.
        /// </summary>
        public void ProcessCommand(object command)
        {
            Dispatcher.Invoke(() =>
            {
                try
                {
                    if (command is RALDATIA.Agent.Shared.Models.ControlVkCommand cmd)
                    {
                        _logger.Trace($"Process command {cmd.Command}");
                        switch (cmd.Command)
                        {
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.VkSimpleStart:
                                // Once this case runs, the watched process is no longer checked.
                                _stateControlTimer.Stop();
                                // The previous window is closed before a new one is built and
                                // configured.
                                _keyboard?.Close();
                                _keyboard = new VirtualKeyboard();
                                _keyboard.SetScaleValue(1);
                                _keyboard.SetDocked(true);
                                _keyboard.SetPosition(true);
                                // The language falls back to "en" when the command gives none.
                                _keyboard.SetLanguage(cmd.Language ?? "en");
                                _keyboard.SetIsCollapsed(true);
                                // Fixed geometry: "100!100!1500!900" is parsed into 100, 100, 1500
                                // and 900.
                                AdjustPosition("100!100!1500!900");
                                _keyboard.Show();
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.Show:
                                _keyboard?.Close();
                                _keyboard = new VirtualKeyboard();
                                // Settings go to the new window before Show, and cmd.Param must
                                // use the '!'-separated format that AdjustPosition parses.
                                SetTheme(cmd);
                                _keyboard.SetScaleValue(cmd.Zoom);
                                _keyboard.SetDocked(cmd.Movable == RALDATIA.Agent.Shared.Models.Movable.Fixed);
                                _keyboard.SetPosition(cmd.Position == RALDATIA.Agent.Shared.Models.Position.Left);
                                _keyboard.SetLanguage(cmd.Language);
                                _keyboard.SetIsCollapsed(cmd.State == RALDATIA.Agent.Shared.Models.State.Collapsed);
                                AdjustPosition(cmd.Param);
                                _keyboard.Show();
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.Close:
                                _keyboard?.Close();
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.Expand:
                                // Expand and Collapse act only when a keyboard exists and its view
                                // model has AutoExpand set.
                                if (_keyboard?.ViewModel.AutoExpand == true)
                                    _keyboard?.ExecuteShowCommand();
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.Collapse:
                                if (IsKeyboardReady() && _keyboard.ViewModel.AutoExpand)
                                    _keyboard.ExecuteHideCommand();
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.SwitchLang:
                                _keyboard?.SetLanguage(cmd.Param);
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.ChangeTheme:
                                SetTheme(cmd);
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.AdjustPosition:
                                AdjustPosition(cmd.Param);
                                break;
                            case RALDATIA.Agent.Shared.Models.ControlVkCommandType.Exit:
                                _mutex?.Close();
                                _token?.Cancel();
                                _keyboard?.Close();
                                _server?.Dispose();
                                // Ends the process from inside the dispatcher call after releasing
                                // the mutex, token, window and server.
                                System.Environment.Exit(0);
                                break;
                        }
                        _logger.Trace($"Process command {cmd.Command} done.");
                    }
                }
                catch (Exception e)
                {
                    _logger.Error("Error process command. Message:" + e.Message);
                }
            });
        }

        private bool IsKeyboardReady()
        {
            return _keyboard != null;
        }

        /// <summary>
        /// Copies the five colours from the command, so _keyboard must already be set, as Show does
        /// before calling this.
        /// </summary>
        private void SetTheme(RALDATIA.Agent.Shared.Models.ControlVkCommand cmd)
        {
            _keyboard.SetBackgroundLayoutColor(cmd.FillColor);
            _keyboard.SetBackgroundKeyColor(cmd.KeyColor);
            _keyboard.SetForegroundKeyColor(cmd.TextColor);
            _keyboard.SetPressedBackgroundKeyColor(cmd.ActiveKeyColor);
            _keyboard.SetPressedForegroundKeyColor(cmd.ActiveTextColor);
        }

        private void AdjustPosition(string param)
        {
            // Expects four integers separated by '!': "10!20!300!400" becomes [10, 20, 300, 400],
            // and extra parts are ignored. A non-numeric part throws FormatException and fewer
            // than four parts throw on indexing, and ProcessCommand catches both. Parsing happens
            // even when there is no keyboard.
            var splitted = param.Split('!').Select(int.Parse).ToList();
            _keyboard?.AdjustPosition(splitted[0], splitted[1], splitted[2], splitted[3]);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            _logger.Trace("OnExit");
            // Signals cancellation on the token given to the pipe server on normal shutdown.
            _token?.Cancel();

            base.OnExit(e);
        }

        private void LogUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Each inner exception is logged as a separate Fatal entry.
            foreach (var exception in e.Exception.InnerExceptions)
            {
                LogException("Unobserved task exception detected. Message: " + exception.Message, exception);
            }
        }

        private void LogException(string message, Exception exception)
        {
            try
            {
                _logger.Log(LogLevel.Fatal, exception, message);
                // Waits up to 10 seconds for the entry to be written, and any logging failure is
                // swallowed so it cannot escape the event handler.
                LogManager.Flush(TimeSpan.FromSeconds(10));
            }
            catch { }
        }
    }
}
