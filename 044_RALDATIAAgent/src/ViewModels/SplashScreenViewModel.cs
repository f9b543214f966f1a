/*
 * Exposes the executing assembly's version number as text for the splash screen to bind to.
 */
using System.Reflection;
using RALDATIA.UI.Common;

namespace RALDATIA.Agent.ViewModels
{
    public class SplashScreenViewModel : ViewModelBase
    {
        public SplashScreenViewModel()
        {
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string Version { get; set; }
    }
}
