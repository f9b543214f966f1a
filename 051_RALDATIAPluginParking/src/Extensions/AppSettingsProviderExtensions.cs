/*
 * Extension that reads the "Parking.Enabled" application setting as a boolean, falling back to
 * false when the provider has no value.
 */
using RALDATIA.Common;

namespace RALDATIA.Plugin.Parking.Extensions;

public static class AppSettingsProviderExtensions
{
    private const string ParkingEnabledKey = "Parking.Enabled";

    public static bool GetParkingEnabled(this IAppSettingsProvider appSettingsProvider)
    {
        return appSettingsProvider.GetValueOrDefault(ParkingEnabledKey, false);
    }
}
