/*
 * Wraps a native list object and reads or writes its entries by index. The public constructor
 * creates a new native list, and the internal ones wrap an existing handle or a property record.
 * StringValues reads Count once and fetches each string as the caller iterates. GetMap fills a new
 * map from one entry.
 */
using System.Collections.Generic;

namespace Calrefen.ID
{
    public class List : PropertyObject
    {
        public List() : base(ItemType.List)
        {
            this.Handle = IDNativeGenerated.IDCreateListObj();
        }

        internal List(global::System.IntPtr handle) : base(handle, ItemType.List, false)
        {
        }

        internal List(PropertyInfo info) : base(info)
        {
        }

        public string GetIndexedString(int index)
        {
            return Helper.IDObjectGetIndexedStringEx(Handle, index);
        }

        public void SetIndexed(int index, string value)
        {
            Helper.IDObjectSetIndexedEx(Handle, index, value);
        }

        public IEnumerable<string> StringValues
        {
            get
            {
                int cnt = this.Count;
                for (int i = 0; i < cnt; i++)
                {
                    yield return this.GetIndexedString(i);
                }
            }
        }

        public Map GetMap(int index)
        {
            Map m = new Map();
            // Returns null when Helper.Assert reports KeyNotFound for the index.
            if (Helper.Assert(IDNativeGenerated.IDObjectGetIndexedMapObj(this.Handle, index, m.Handle), Result.KeyNotFound))
            {
                return null;
            }
            return m;
        }
    }
}
