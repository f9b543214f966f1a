using System.Threading;
using System.Windows;
using System.Windows.Threading;
using RALDATIA.Agent.CommandLine;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Common;

namespace RALDATIA.Agent;

/// <summary>
/// The agent's start: one instance per session; arguments given to a second start go to the
/// running instance over the named pipe, then <see cref="Bootstrapper"/> starts everything.
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// The language comes from app settings before any window exists, with "en-US" when the setting
    /// is absent.
    /// </summary>
    public App()
    {
        var appSettings = new AppSettingsProvider();
        var language = appSettings.GetValueOrDefault<string>("Application.Language", "en-US");

        TranslationSource.Instance.SetLanguage(language);
    }


    private Mutex _mutex;

    private Bootstrapper _bootstrapper;


    protected override async void OnStartup(StartupEventArgs e)
    {
        // 0 means the arguments were sent to the running instance, 1 that they could not be
        // read; -1 (no arguments) starts the agent.
        if (CommandLineParser.Process(e.Args) >= 0)
        {
            Current.Shutdown();
            return;
        }

        // A named mutex allows one running instance per session; a second launch sees createdNew
        // false and shuts itself down.
        _mutex = new Mutex(true, "evberia.player", out var createdNew);

        if (!createdNew)
        {
            Current.Shutdown();
            return;
        }

        Exit += CloseMutexHandler;

        base.OnStartup(e);

        _bootstrapper = new Bootstrapper();
        if (!await _bootstrapper.Run())
        {
            Current.Shutdown();
        }
    }


    /// <summary>
    /// Bootstrapper.Shutdown continues on this thread, so the dispatcher keeps running until it has
    /// finished. An ordinary exit code (0) is <see cref="ProcessExitCode.WatchdogReload"/>.
    /// </summary>
    protected override void OnExit(ExitEventArgs e)
    {
        if (_bootstrapper != null)
        {
            var frame = new DispatcherFrame();
            _bootstrapper.Shutdown((ProcessExitCode)e.ApplicationExitCode)
                .ContinueWith(_ => frame.Continue = false, TaskScheduler.Default);
            Dispatcher.PushFrame(frame);
        }

        base.OnExit(e);

        // A restart asked for by the platform or the settings starts the player again through its
        // log-on task once this instance has let go of its mutex.
        if (_bootstrapper?.RestartRequired == true)
        {
            AutoRunHelper.RunPlayer();
        }
    }


    /// <summary>
    /// Runs on application exit so the mutex handle is released.
    /// </summary>
    protected virtual void CloseMutexHandler(object sender, EventArgs e)
    {
        _mutex?.Close();
    }
}
