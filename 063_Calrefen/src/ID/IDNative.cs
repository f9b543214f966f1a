using System;
using System.Diagnostics;
using System.IO;

namespace Calrefen.ID
{
    /// <summary>
    /// Binds IDNativeGenerated to the native IDKit library. This build embeds no native files, so
    /// the library is taken from the given directory, else from beside the application. Without it
    /// the entry points stay unbound and every call answers Result.DllNotLoaded.
    /// </summary>
    internal static class IDNative
    {
        private const string DllName = "IDKit.dll";

        public static bool LoadEmbeddedDlls(string dllDirectory, string dllName)
        {
            string path = Path.Combine(dllDirectory ?? AppContext.BaseDirectory, dllName ?? DllName);
            IntPtr module = WinNative.LoadLibrary(path);
            if (module == IntPtr.Zero)
            {
                return false;
            }

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
            return IDNativeGenerated.LoadDelegates(module, new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart));
        }
    }
}
