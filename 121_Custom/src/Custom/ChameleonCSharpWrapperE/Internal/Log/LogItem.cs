/*
 * Base for queued log entries: the verbosity level and the preformatted timestamp text set by the
 * writer.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Custom.ChameleonCSharpWrapperE.Internal.Log
{
    [Obfuscation(Feature = "preserve-identity")]
    internal class LogItem
    {
        public byte Verbosity { get; set; }
        public string CurrentDateTime { get; set; }
    }
}
