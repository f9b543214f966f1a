using System;
using System.Runtime.InteropServices;

namespace Calrefen.ID
{
    /// <summary>
    /// Loading of the native IDKit library and of its exported functions.
    /// </summary>
    internal static class WinNative
    {
        /// <summary>
        /// Zero when the library cannot be loaded.
        /// </summary>
        public static IntPtr LoadLibrary(string path)
        {
            return NativeLibrary.TryLoad(path, out IntPtr module) ? module : IntPtr.Zero;
        }

        /// <summary>
        /// Null when the module does not export the function.
        /// </summary>
        public static T LoadFunction<T>(IntPtr module, string name) where T : Delegate
        {
            if (module == IntPtr.Zero || !NativeLibrary.TryGetExport(module, name, out IntPtr function))
            {
                return null;
            }
            return Marshal.GetDelegateForFunctionPointer<T>(function);
        }
    }
}
