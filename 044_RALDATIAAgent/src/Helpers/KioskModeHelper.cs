using RALDATIA.Common;

namespace RALDATIA.Agent.Helpers
{
    public static class KioskModeHelper
    {
        public static bool CanExecuteCommandIfKioskMode(IAppSettingsProvider appSettingsProvider)
        {
            var isKioskMode = appSettingsProvider.GetValueOrDefault<bool>("Application.RunPlayerInKioskMode", false);
            return !isKioskMode;
        }
    }
}
