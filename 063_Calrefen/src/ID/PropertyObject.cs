using System;

namespace Calrefen.ID
{
    /// <summary>
    /// Base of every native IDKit object (map, list, document, image). Owns its handle unless it
    /// was created as unmanaged; a property object read from a parent is a copy the caller owns.
    /// </summary>
    public class PropertyObject : IDisposable
    {
        protected bool _Unmanaged;

        public IntPtr Handle { get; protected set; }

        public ItemType ItemType { get; private set; }

        internal PropertyObject(ItemType type)
        {
            ItemType = type;
        }

        internal PropertyObject(IntPtr handle, ItemType type, bool unmanaged)
        {
            Handle = handle;
            ItemType = type;
            _Unmanaged = unmanaged;
        }

        internal PropertyObject(PropertyInfo info) : this(info.Type)
        {
            if (info.Type == ItemType.List)
            {
                Handle = IDNativeGenerated.IDCreateListObj();
                Helper.Assert(IDNativeGenerated.IDObjectGetPropertyListObj(info.Handle, info.Name, Handle));
            }
            else
            {
                Handle = IDNativeGenerated.IDCreateMapObj();
                Helper.Assert(IDNativeGenerated.IDObjectGetPropertyMapObj(info.Handle, info.Name, Handle));
            }
        }

        /// <summary>
        /// Number of properties of a map or items of a list.
        /// </summary>
        public int Count
        {
            get
            {
                ItemType type = ItemType.None;
                int count = 0;
                Helper.Assert(IDNativeGenerated.IDObjectGetInfo(Handle, ref type, ref count));
                return count;
            }
        }

        public virtual void Dispose()
        {
            if (!_Unmanaged && Handle != IntPtr.Zero)
            {
                IDNativeGenerated.IDDestroyHandle(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }
}
