using System;
using System.Collections.Generic;

namespace Calrefen.ID.CustomInterface
{
    /// <summary>
    /// Holds at most one registered proxy per interface type for one native scope; replacing or
    /// removing an entry disposes the old proxy first.
    /// </summary>
    internal class CustomInterfaceStore : Dictionary<CustomInterfaceType, ProxyItemBase>
    {
        public IntPtr ScopeHandle { get; private set; }

        public CustomInterfaceStore(IntPtr scopeHandle)
            : base()
        {
            ScopeHandle = scopeHandle;
        }

        public void SetFunction(CustomInterfaceType type, CustomHandler function)
        {
            if (this.ContainsKey(type))
            {
                // Disposing unregisters the old native callback before the new one is installed.
                this[type].Dispose();
            }

            if (function == null)
            {
                // A null handler acts as an unset: the old entry is disposed and dropped.
                if (this.ContainsKey(type))
                {
                    this.Remove(type);
                }
            }
            else
            {
                // Constructing the proxy registers it with the native scope.
                this[type] = new ProxyItem(ScopeHandle, type, function);
            }
        }

        /// <summary>
        /// For a proxy that is already built and already registered. Its registration has replaced
        /// the old native callback, so the old proxy is disposed only when the entry is unset.
        /// </summary>
        public void SetFunction(CustomInterfaceType type, ProxyItemBase function)
        {
            if (function == null)
            {
                UnsetFunction(type);
            }
            else
            {
                this[type] = function;
            }
        }

        public void UnsetFunction(CustomInterfaceType type)
        {
            if (this.ContainsKey(type))
            {
                this[type].Dispose();
                this.Remove(type);
            }
        }

        public bool HasFunction(CustomInterfaceType type)
        {
            return this.ContainsKey(type);
        }

    }
}
