/*
 * Registers itself as the PerformTypeFinished handler for a scope. Each non-zero native handle is
 * wrapped in a PerformTypeFinishedInfo for the callback, the sender is not passed on, and the
 * result is always Success.
 */
using System;

namespace Calrefen.ID.CustomInterface
{
    class ProxyItemPerformTypeFinished : ProxyItemBase
    {
        public CustomPerformTypeFinishedHandler Func { get; private set; }

        public ProxyItemPerformTypeFinished(IntPtr scope, CustomPerformTypeFinishedHandler func)
            : base(scope, CustomInterfaceType.PerformTypeFinished)
        {
            Func = func;
            SetHandler(_proxy);
        }

        public Result _proxy(IntPtr xctx, IntPtr sender, IntPtr handle)
        {
            if (handle != IntPtr.Zero && Func != null)
            {
                Func(new PerformTypeFinishedInfo(handle));
            }
            return Result.Success;
        }

    }
}
