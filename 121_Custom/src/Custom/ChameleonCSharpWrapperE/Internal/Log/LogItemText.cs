/*
 * Queued text entry; the drain thread writes CurrentDateTime directly followed by LogMessage as
 * one line.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Custom.ChameleonCSharpWrapperE.Internal.Log
{
    [Obfuscation(Feature = "preserve-identity")]
    internal class LogItemText : LogItem
    {
        public string LogMessage { get; set; }
    }
}
