/*
 * Reads the UI language from app settings (default en-US) before anything starts. It then allows
 * only one running copy through a named mutex and hands control to Bootstrapper.
 */
using System.Threading;
using System.Windows;
using RALDATIA.Common;

namespace RALDATIA.Watchdog;

/// <summary>
///     Логика взаимодействия для App.xaml
/// </summary>
public partial class App : Application
{
    public App()
    {
        var appSettings = new AppSettingsProvider();
        var language = appSettings.GetValueOrDefault<string>("Application.Language", "en-US");

        TranslationSource.Instance.SetLanguage(language);
    }


    private Mutex _mutex;


    protected override void OnStartup(StartupEventArgs e)
    {
        _mutex = new Mutex(true, "evberia.watchdog", out var createdNew);

        // createdNew is false when another process already owns the named mutex, so this copy
        // shuts down before any container or window exists.
        if (!createdNew)
        {
            Current.Shutdown();
            return;
        }

        // The handle is released when the application exits, so a later launch can own the name
        // again.
        Exit += CloseMutexHandler;

        base.OnStartup(e);

        var bootstrapper = new Bootstrapper();
        bootstrapper.Run();
    }


    protected virtual void CloseMutexHandler(object sender, EventArgs e)
    {
        _mutex?.Close();
    }
}
