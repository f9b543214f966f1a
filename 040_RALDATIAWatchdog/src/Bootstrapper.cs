/*
 * Logs the assembly version and whether the user is an administrator. It then builds a Unity
 * container holding one shared settings provider and resolves MainWindow from it. That resolution
 * injects the window's view model, which in turn receives HealthCheckService and starts the
 * checks.
 */
using System.Reflection;
using NLog;
using RALDATIA.UI.Common;
using Unity;
using Unity.Lifetime;

namespace RALDATIA.Watchdog;

public class Bootstrapper
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    private IUnityContainer _container;


    public void Run()
    {
        var version = Assembly.GetExecutingAssembly().GetName().Version;
        _logger.Info("Version: {version}", version);

        _logger.Info(IdentityHelper.IsCurrentUserAdmin()
                         ? "Administrator permissions."
                         : "NO administrator permissions.");

        _container = CreateContainer();
        var window = _container.Resolve<MainWindow>();
        // The window is created only to host the tray icon and view model, and it stays hidden
        // until the user opens it.
        window.Hide();
    }


    private IUnityContainer CreateContainer()
    {
        var unityContainer = new UnityContainer();

        var settingsProvider = new Common.AppSettingsProvider();
        unityContainer.RegisterInstance<Common.IAppSettingsProvider>(settingsProvider,
                                                                     new ContainerControlledLifetimeManager());

        return unityContainer;
    }
}
