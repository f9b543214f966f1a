// Stand-in for the Evolis SDK .NET binding: the static device list and the SDK log settings.
// The list holds the one simulated printer (StandIn.PrinterName); log settings are only kept.
using System.Collections.Generic;

namespace Evolis
{
    public static class Evolis
    {
        public static List<Device> GetDevices()
        {
            return new List<Device> { new Device { name = StandIn.PrinterName } };
        }

        public static void SetConsoleOutput(bool enabled)
        {
        }

        public static void SetLogLevel(LogLevel level)
        {
        }

        public static void SetLogPath(string path)
        {
        }

        public static string GetVersion() => "stand-in";
    }
}
