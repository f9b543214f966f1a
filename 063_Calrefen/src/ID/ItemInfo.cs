/*
 * Pairs a native handle with its item type, both fixed at construction.
 */
namespace Calrefen.ID
{
    internal class ItemInfo
    {
        internal ItemInfo(global::System.IntPtr handle, ItemType type)
        {
            this.Handle = handle;
            this.Type = type;
        }
        public global::System.IntPtr Handle { get; private set; }
        public ItemType Type { get; private set; }
    }
}
