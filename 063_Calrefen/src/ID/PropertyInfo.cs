/*
 * Adds the property's key name and the element count from the native lookup to the handle and
 * type.
 */
namespace Calrefen.ID
{
    internal class PropertyInfo : ItemInfo
    {
        internal PropertyInfo(global::System.IntPtr handle, ItemType type, int count, string name)
            : base(handle, type)
        {
            this.Name = name;
            this.Count = count;
        }
        public string Name { get; private set; }
        public int Count { get; private set; }
    }
}
