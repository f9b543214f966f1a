/*
 * Gives the enum visibility converter a non-generic name over DeviceFunctionalClass values so XAML
 * can use it directly.
 */
using RALDATIA.Devices.Shared;

namespace RALDATIA.Agent.Converters
{
    public class FunctionalClassToVisibilityConverter : EnumToVisibilityConverter<DeviceFunctionalClass>
    {

    }
}
