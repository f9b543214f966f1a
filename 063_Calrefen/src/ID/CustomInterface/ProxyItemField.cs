/*
 * Registers itself as the Field handler for a scope. Each non-zero native handle is passed to the
 * CustomFieldHandler, together with its sender, as a Field, and the native side always gets
 * Success.
 */
using System;

namespace Calrefen.ID.CustomInterface
{
    class ProxyItemField : ProxyItemBase
    {
        public CustomFieldHandler Func { get; private set; }

        public ProxyItemField(IntPtr scope, CustomFieldHandler func)
            : base(scope, CustomInterfaceType.Field)
        {
            Func = func;
            SetHandler(_proxy);
        }

        public Result _proxy(IntPtr xctx, IntPtr sender, IntPtr handle)
        {
            if (handle != IntPtr.Zero && Func != null)
            {
                Func(new Field(sender, handle));
            }
            return Result.Success;
        }

    }
}
