/*
 * Base for the native callback proxies, holding a scope handle and an interface type. SetHandler
 * registers a delegate through IDSetCustomInterface, and Dispose clears that registration by
 * passing null for the same scope and type.
 */
using System;
using static Calrefen.ID.IDNativeGenerated;

namespace Calrefen.ID.CustomInterface
{
    class ProxyItemBase : IDisposable
    {
        public IntPtr ScopeHandle { get; private set; }
        public CustomInterfaceType Type { get; private set; }
        protected IDCustomFunction _proxyDel { get; set; }

        protected ProxyItemBase(IntPtr scope, CustomInterfaceType type)
        {
            ScopeHandle = scope;
            Type = type;
        }

        public void Dispose()
        {
            IntPtr xctx = IntPtr.Zero;
            IDNativeGenerated.IDSetCustomInterface(
                ScopeHandle,
                Type,
                null,
                xctx
                );
        }

        protected void SetHandler(IDCustomFunction proxyDel)
        {
            IntPtr xctx = IntPtr.Zero;
            // Keeping the delegate in a field keeps it reachable for as long as this object lives,
            // while native code may still call it.
            _proxyDel = proxyDel;
            Helper.Assert(IDNativeGenerated.IDSetCustomInterface(
                ScopeHandle,
                Type,
                _proxyDel,
                xctx)
             );
        }
    }
}
