/*
 * Adapts a CustomHandler to the native custom-interface callback. The constructor registers _proxy
 * for the given type, and each native call is wrapped in a Map and forwarded.
 */
using System;

namespace Calrefen.ID.CustomInterface
{
    class ProxyItem : ProxyItemBase
    {
        public CustomHandler Func { get; private set; }

        public ProxyItem(IntPtr scopehandle, CustomInterfaceType type, CustomHandler func)
            : base(scopehandle, type)
        {
            Func = func;
            SetHandler(_proxy);
        }

        public Result _proxy(IntPtr xctx, IntPtr sender, IntPtr handle)
        {
            // A zero handle or a missing handler is reported as Success without calling anything.
            if (handle == IntPtr.Zero)
            {
                return Result.Success;
            }
            if (Func == null)
            {
                return Result.Success;
            }
            return Func(Type, (int)sender, new Map(handle, true));
        }
    }
}
