/*
 * Wraps a native key-value object and serves as the base for Document and ImageData. Each getter
 * and setter forwards the handle and key to Helper or the native layer. The nullable getters
 * report a missing key as null, and the others take a default. Sub-objects are reached through
 * GetPropertyInfo, which records the parent handle, item type, element count and key; GetMap and
 * GetList build wrappers from that record. String lists cross the native boundary through a
 * temporary List that is disposed after copying.
 */
using System.Collections.Generic;
using System.Linq;

namespace Calrefen.ID
{
    public class Map : PropertyObject
    {
        /// <summary>
        /// Creates a new native map, passing false as the unmanaged flag.
        /// </summary>
        public Map() : base(IDNativeGenerated.IDCreateMapObj(), ItemType.Map, false)
        {
        }

        internal Map(global::System.IntPtr handle, bool unmanaged = false) : base(handle, ItemType.Map, unmanaged)
        {
        }

        internal Map(PropertyInfo info) : base(info)
        {
        }

        public bool hasProperty(string key)
        {
            return Helper.IDObjectHasProperty(this.Handle, key);
        }

        public string GetKey(int index)
        {
            return Helper.IDObjectGetKeyEx(Handle, index);
        }

        public IEnumerable<string> Keys
        {
            get
            {
                // Count is read once when enumeration starts. Keys are then fetched one by one as
                // the caller iterates.
                int cnt = this.Count;
                for (int i = 0; i < cnt; i++)
                {
                    yield return this.GetKey(i);
                }
            }
        }

        public string GetPropertyJson(string key = null)
        {
            if (key == null)
            {
                // A null key is replaced by an empty string before the call.
                key = string.Empty;
            }
            return Helper.IDObjectGetPropertyJsonEx(Handle, key);
        }

        public string GetPropertyString(string key)
        {
            return Helper.IDObjectGetPropertyStringEx(Handle, key);
        }

        public byte[] GetPropertyBlob(string key)
        {
            return Helper.IDObjectGetPropertyBLOBEx(Handle, key);
        }

        public int? GetPropertyInt(string key)
        {
            return Helper.IDObjectGetPropertyIntEx(Handle, key);
        }

        public int GetPropertyInt(string key, int defaultvalue)
        {
            return Helper.IDObjectGetPropertyIntEx(Handle, key, defaultvalue);
        }

        public double? GetPropertyDouble(string key)
        {
            return Helper.IDObjectGetPropertyDoubleEx(Handle, key);
        }

        public double GetPropertyDouble(string key, double defaultvalue)
        {
            return Helper.IDObjectGetPropertyDoubleEx(Handle, key, defaultvalue);
        }

        public bool? GetPropertyBool(string key)
        {
            return Helper.IDObjectGetPropertyBoolEx(Handle, key);
        }

        public bool GetPropertyBool(string key, bool defaultvalue)
        {
            return Helper.IDObjectGetPropertyBoolEx(Handle, key, defaultvalue);
        }

        public List<string> GetPropertyStringList(string key)
        {
            ItemType type = ItemType.None;
            int count = 0;
            // Returns null when Helper.Assert reports KeyNotFound for the lookup.
            if (Helper.Assert(IDNativeGenerated.IDObjectGetPropertyInfo(Handle, key, ref type, ref count), Result.KeyNotFound))
            {
                return null;
            }
            // An empty list or a non-list value also yields null, so callers never get an empty
            // list back.
            if (type != ItemType.List || count == 0)
            {
                return null;
            }
            // The temporary native list is filled by the native call, copied into managed strings
            // and disposed on leaving the block.
            using (List l = new List())
            {
                Helper.Assert(IDNativeGenerated.IDObjectGetPropertyListObj(Handle, key, l.Handle));
                return l.StringValues.ToList();
            }
        }
        
        public void SetProperty(string key, string value)
        {
            Helper.IDObjectSetPropertyEx(Handle, key, value);
        }

        public void SetProperty(string key, byte[] value)
        {
            Helper.IDObjectSetPropertyEx(Handle, key, value);
        }

        public void SetProperty(string key, int value)
        {
            Helper.IDObjectSetPropertyEx(Handle, key, value);
        }

        public void SetProperty(string key, bool value)
        {
            Helper.IDObjectSetPropertyEx(Handle, key, value);
        }

        public void SetProperty(string key, double value)
        {
            Helper.IDObjectSetPropertyEx(Handle, key, value);
        }

        public void SetProperty(string key, List<string> value)
        {
            // A null list is sent as a zero pointer.
            if (value == null)
            {
                Helper.Assert(IDNativeGenerated.IDObjectSetPropertyListObj(this.Handle, key, global::System.IntPtr.Zero));
                return;
            }
            using (List l = new List())
            {
                // Each string is written at its own index, so the order is kept.
                for (int i = 0; i < value.Count; i++)
                {
                    l.SetIndexed(i, value[i]);
                }
                Helper.Assert(IDNativeGenerated.IDObjectSetPropertyListObj(this.Handle, key, l.Handle));
            }
        }

        public void SetPropertyJson(string key, string json)
        {
            Helper.IDObjectSetPropertyJsonEx(Handle, key, json);
        }

        internal PropertyInfo GetPropertyInfo(string key)
        {
            ItemType type = ItemType.None;
            int count = 0;
            if (Helper.Assert(IDNativeGenerated.IDObjectGetPropertyInfo(Handle, key, ref type, ref count), Result.KeyNotFound))
            {
                return null;
            }
            // The record holds this map's handle and the key, not a handle of the child.
            return new PropertyInfo(Handle, type, count, key);
        }

        public Map GetMap(string key)
        {
            PropertyInfo info = this.GetPropertyInfo(key);
            if (info != null)
            {
                return new Map(info);
            }
            // Null when the key is missing.
            return null;
        }

        public List GetList(string key)
        {
            PropertyInfo info = this.GetPropertyInfo(key);
            if (info != null)
            {
                return new List(info);
            }
            return null;
        }
    }
}
