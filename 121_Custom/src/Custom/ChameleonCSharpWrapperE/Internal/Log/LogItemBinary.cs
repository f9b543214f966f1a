/*
 * Queued entry whose Buffer the drain thread writes to FilePath, unless that file already exists.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Custom.ChameleonCSharpWrapperE.Internal.Log
{
    [Obfuscation(Feature = "preserve-identity")]
    internal class LogItemBinary : LogItem
    {
        public string FilePath { get; set; }
        public byte[] Buffer { get; set; }
    }
}
