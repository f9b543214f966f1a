/*
 * Registers itself as the Validation handler for a scope. Each non-zero handle is passed to the
 * callback, together with its sender, as a Validation, and the native side always gets Success.
 */
using System;

namespace Calrefen.ID.CustomInterface
{
    class ProxyItemValidation : ProxyItemBase
    {
        public CustomValidationHandler Func { get; private set; }

        public ProxyItemValidation(IntPtr scope, CustomValidationHandler func)
            : base(scope, CustomInterfaceType.Validation)
        {
            Func = func;
            SetHandler(_proxy);
        }

        public Result _proxy(IntPtr xctx, IntPtr sender, IntPtr handle)
        {
            if (handle != IntPtr.Zero && Func != null)
            {
                Func(new Validation(sender, handle));
            }
            return Result.Success;
        }

    } 
}
