/*
 * Models a JSON-like tree. A node holds a string Value, or keeps children in one insertion-ordered
 * dictionary when it is an Array or Object, and stays Unknown until its first write fixes the
 * kind. Callers read and write through dotted paths such as "a.b.0", which JSONKey splits into
 * segments. Each public GetProperty, SetProperty, PropertyExists and DeleteProperty overload wraps
 * its key and recurses one segment per level, with _GetKeyIndex turning an array position into its
 * internal key. Positional reads, Properties and Stringify all depend on that dictionary's order.
 */
namespace Calrefen {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    // http://www.json.org/

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DataObject
    {
        /// <summary>
        /// Only the Value setter writes this, and it also makes the node a Value; Type never leaves
        /// Value afterwards, so for Array, Object and Unknown nodes this stays null.
        /// </summary>
        private string _Value;

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Assigning a value turns any node into a leaf: its children are dropped and the
                // array counter restarts.
                Type = DataObjectType.Value;
                _Value = value;
                _Index = 10000;
                _Map.Clear();
            }
        }
        public DataObjectType Type { get; private set; }

        /// <summary>
        /// Children of both Arrays and Objects. Object keys are property names; array keys are
        /// _Index counter strings such as "10000", "10001", and positions come from dictionary
        /// order, not from these keys.
        /// </summary>
        private Dictionary<string, DataObject> _Map = new Dictionary<string, DataObject>();

        /// <summary>
        /// Next internal key for an appended array element; it only grows until Value is set, so
        /// keys stay unique after removals.
        /// </summary>
        private int _Index = 10000;
        

        /// <summary>
        /// Maps a constructor argument to a node kind: int, string, double and bool become Value, a
        /// DataObjectType passes through, and anything else, including a DataObject, throws.
        /// </summary>
        private DataObjectType _GetJSONType(object val)
        {
            if (typeof(int) == val.GetType()) return DataObjectType.Value;
            if (typeof(string) == val.GetType()) return DataObjectType.Value;
            if (typeof(double) == val.GetType()) return DataObjectType.Value;
            if (typeof(bool) == val.GetType()) return DataObjectType.Value;
            if (typeof(DataObjectType) == val.GetType()) return (DataObjectType)val;
            throw new Exception("Type not supported");
        }

        /// <summary>
        /// Lets an Unknown node adopt the requested kind on first use; afterwards it only reports
        /// whether the kind matches.
        /// </summary>
        private bool _checkTypeAndSetDefault(DataObjectType type)
        {
            if (Type == DataObjectType.Unknown) Type = type;
            return Type == type;
        }

        private string _GetIndexKey(int index)
        {
            // Position lookup relies on the dictionary keeping insertion order. An array's map is
            // rebuilt where an entry is removed, so its order holds; in an object, new keys can
            // fill the slots of removed ones.
            if (index < _Map.Count) return _Map.Keys.ToList()[index];
            return null;
        }

        /// <summary>
        /// Resolves only the first path segment at this level. For an Array it is read as a
        /// position ("1" gives the second entry's internal key); for an Object it must already
        /// exist as a key. Value and Unknown nodes, missing keys, non-numeric text and positions at
        /// or past the count give null.
        /// </summary>
        private string _GetKeyIndex(JSONKey key)
        {
            if (Type == DataObjectType.Array)
            {
                int index = 0;
                if (Int32.TryParse(key.Get, out index))
                {
                    return _GetIndexKey(index);
                }
            }
            else if (Type == DataObjectType.Object)
            {
                if (_Map.ContainsKey(key.Get)) return key.Get;
            }
            return null;
        }
        
        /// <summary>
        /// A dotted path split into segments; Get is the segment for the current level and SubKeys
        /// is the rest, so each recursive call consumes one segment. A single string is split on
        /// '.', while two or more strings are kept as given, so a segment can then contain a dot.
        /// </summary>
        private class JSONKey
        {
            public List<string> Keys
            {
                get;
                private set;
            }
            public JSONKey(string key)
            {
                Keys = key.Split('.').ToList<string>();
            }
            public JSONKey(string[] keys)
            {
                if (keys.Length > 1)
                {
                    Keys = keys.ToList<string>();
                }
                else
                {
                    // A lone string is treated like the single-string form, so GetProperty("a.b")
                    // and GetProperty(new[] { "a.b" }) reach the same node.
                    Keys = keys[0].Split('.').ToList<string>();
                }
            }
            public JSONKey(List<string> keys)
            {
                if (keys.Count > 1)
                {
                    Keys = keys;
                }
                else
                {
                    Keys = keys[0].Split('.').ToList<string>();
                }
            }

            public string this[int level]
            {
                get
                {
                    return Keys[level];
                }
            }
            public int Length
            {
                get
                {
                    return Keys.Count;
                }
            }
            public string Get
            {
                get
                {
                    if (Keys.Count > 0)
                    {
                        return Keys[0];
                    }
                    return null;
                }
            }
            public JSONKey SubKeys
            {
                get
                {
                    if (Keys.Count > 1)
                    {
                        // The rest goes through the List constructor, so a lone remaining segment
                        // is split on '.' again: ["x", "a.b"] yields SubKeys ["a", "b"].
                        return new JSONKey(Keys.GetRange(1, Keys.Count - 1));
                    }
                    return null;
                }
            }
        }

        /// <summary>
        /// True only for an Array or Object with no children; DeleteProperty uses it to prune
        /// containers left empty, and Value and Unknown nodes never count as empty.
        /// </summary>
        private bool _IsEmpty()
        {
            if (Type == DataObjectType.Object && _Map.Count == 0) return true;
            if (Type == DataObjectType.Array && _Map.Count == 0) return true;
            return false;
        }

        public DataObject()
        {
            Type = DataObjectType.Unknown;
        }
        /// <summary>
        /// Wraps a primitive as a Value leaf holding val.ToString() in the current culture (true
        /// becomes "True", and 4.5 may become "4,5"), or creates an empty node of the given
        /// DataObjectType. A null val throws from GetType.
        /// </summary>
        public DataObject(object val)
        {
            if (typeof(DataObjectType) == val.GetType())
            {
                Type = (DataObjectType)val;
            }
            else
            {
                Type = _GetJSONType(val);
                Value = val.ToString();
            }
        }
        /// <summary>
        /// Each item goes through the primitive constructor, so the list may hold only int, string,
        /// double, bool or DataObjectType items; a DataObject item throws.
        /// </summary>
        public DataObject(List<object> list)
        {
            Type = DataObjectType.Array;
            foreach (object val in list)
            {
                DataObject jval = new DataObject(val);
                Add(jval);
            }
        }

        /// <summary>
        /// Array is tried first, so an Unknown node becomes an Array here. On an Object, only
        /// another Object's properties are merged in, overwriting equal keys. Any other argument,
        /// and any call on a Value, has no effect.
        /// </summary>
        public void Add(DataObject jval)
        {
            if (_checkTypeAndSetDefault(DataObjectType.Array))
            {
                _Map.Add(_Index.ToString(), jval);
                _Index++;
            }
            else if (_checkTypeAndSetDefault(DataObjectType.Object))
            {
                if (jval.Type == DataObjectType.Object)
                {
                    foreach (var kvp in jval.Properties)
                    {
                        _Map[kvp.Key] = kvp.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Wraps a primitive as a Value and appends it; DataObject arguments bind to the overload
        /// above at compile time.
        /// </summary>
        public void Add(object val)
        {
            DataObject jval = new DataObject(val);
            Add(jval);
        }
        
        public bool PropertyExists(string key)
        {
            return PropertyExists(new JSONKey(key));
        }
        public bool PropertyExists(params string[] keys)
        {
            return PropertyExists(new JSONKey(keys));
        }
        public bool PropertyExists(List<string> keys)
        {
            return PropertyExists(new JSONKey(keys));
        }
        /// <summary>
        /// Walks the path one segment per level; a missing key, a bad position or a Value node
        /// along the way gives false.
        /// </summary>
        private bool PropertyExists(JSONKey key)
        {
            string index = _GetKeyIndex(key);
            if (index != null)
            {
                if (key.Length > 1)
                {
                    return _Map[index].PropertyExists(key.SubKeys);
                }
                else
                {
                    return _Map.ContainsKey(index);
                }
            }
            return false;
        }

        public void DeleteProperty(string key)
        {
            DeleteProperty(new JSONKey(key));
        }
        /// <summary>
        /// An array's map is rebuilt after a removal, so a later Add lands at the end instead of
        /// in the freed slot.
        /// </summary>
        private void _RemoveEntry(string index)
        {
            _Map.Remove(index);
            if (Type == DataObjectType.Array) _Map = _Map.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        }
        public void DeleteProperty(params string[] keys)
        {
            DeleteProperty(new JSONKey(keys));
        }
        public void DeleteProperty(List<string> keys)
        {
            DeleteProperty(new JSONKey(keys));
        }
        /// <summary>
        /// After a deletion below, a child Object or Array left with no entries is removed too, and
        /// this cascades upward: deleting "a.b" from {"a":{"b":1}} leaves {}. Paths that don't
        /// resolve are ignored.
        /// </summary>
        private void DeleteProperty(JSONKey key)
        {
            string index = _GetKeyIndex(key);
            if (index != null)
            {
                if (key.Length > 1)
                {
                    _Map[index].DeleteProperty(key.SubKeys);
                    if (_Map[index]._IsEmpty())
                    {
                        _RemoveEntry(index);
                    }
                }
                else
                {
                    _RemoveEntry(index);
                }
            }
        }
                
        /// <summary>
        /// For an Array these are the internal counter keys such as "10000", not positions;
        /// Properties gives positional names instead.
        /// </summary>
        public List<string> GetPropertyNames()
        {
            List<string> res = new List<string>();
            foreach (var kvp in _Map)
            {
                res.Add(kvp.Key);
            }
            return res;
        }
        public List<DataObject> GetElements()
        {
            List<DataObject> res = new List<DataObject>();
            foreach (var kvp in _Map)
            {
                res.Add(kvp.Value);
            }
            return res;
        }
        /// <summary>
        /// Children that are Arrays, Objects or Unknown contribute null.
        /// </summary>
        public List<string> GetElementValues()
        {
            List<string> res = new List<string>();
            foreach (var kvp in _Map)
            {
                res.Add(kvp.Value.Value);
            }
            return res;
        }

        public DataObject GetProperty(string key)
        {
            return GetProperty(new JSONKey(key));
        }
        public DataObject GetProperty(params string[] keys)
        {
            return GetProperty(new JSONKey(keys));
        }
        public DataObject GetProperty(List<string> keys)
        {
            return GetProperty(new JSONKey(keys));
        }
        /// <summary>
        /// Returns null as soon as a segment doesn't resolve; otherwise it returns the stored child
        /// itself, so changing it changes this tree.
        /// </summary>
        private DataObject GetProperty(JSONKey key)
        {
            string index = _GetKeyIndex(key);
            if (index != null)
            {
                if (key.Length > 1)
                {
                    return _Map[index].GetProperty(key.SubKeys);
                }
                return _Map[index];
            }
            return null;
        }
        
        /// <summary>
        /// Object entries come out under their own keys. Array entries are renamed "0", "1", ... by
        /// position so they match the path segments GetProperty accepts. Value and Unknown nodes
        /// yield nothing.
        /// </summary>
        public IEnumerable<KeyValuePair<string, DataObject>> Properties
        {
            get
            {
                if(Type == DataObjectType.Object)
                {
                    foreach (var kvp in _Map)
                    {
                        yield return kvp;
                    }
                }
                if(Type == DataObjectType.Array)
                {
                    int i=0;
                    foreach (var kvp in _Map)
                    {
                        yield return new KeyValuePair<string, DataObject>(i.ToString(), kvp.Value);
                        i++;
                    }
                }
            }
        }
        public IEnumerable<DataObject> Elements
        {
            get
            {
                foreach (var kvp in _Map)
                {
                    yield return kvp.Value;
                }
            }
        }
        public IEnumerable<string> ElementValues
        {
            get
            {
                foreach (var kvp in _Map)
                {
                    yield return kvp.Value.Value;
                }
            }
        }

        public void SetProperty(string key, DataObject val)
        {
            JSONKey _key = new JSONKey(key);
            SetProperty(val, _key);
        }
        public void SetProperty(DataObject val, params string[] keys)
        {
            JSONKey _key = new JSONKey(keys);
            SetProperty(val, _key);
        }
        /// <summary>
        /// The first string is the value and the rest is the path: SetProperty("5", "a", "b") and
        /// SetProperty("5", "a.b") both store the Value "5" at a.b. With a single argument nothing
        /// happens.
        /// </summary>
        public void SetProperty(params string[] valkeys)
        {
            if (valkeys.Length > 1)
            {
                JSONKey keys = new JSONKey(valkeys);
                DataObject jval = new DataObject(keys.Get);
                SetProperty(jval, keys.SubKeys);
            }
        }
        public void SetProperty(DataObject val, List<string> keys)
        {
            JSONKey _key = new JSONKey(keys);
            SetProperty(val, _key);
        }
        /// <summary>
        /// An unresolved first segment becomes a new key when this node is Unknown (which turns it
        /// into an Object) or already an Object. On an Array an out-of-range position, and on a
        /// Value node any path, drops the write silently. Missing intermediate nodes are created
        /// Unknown and become Objects one level down, so SetProperty("x.0", v) on an empty node
        /// makes x an Object with key "0", not an Array.
        /// </summary>
        private void SetProperty(DataObject val, JSONKey key)
        {
            string index = _GetKeyIndex(key);
            if (index == null && _checkTypeAndSetDefault(DataObjectType.Object)) index = key.Get;
            if (index != null)
            {
                if (key.Length > 1)
                {
                    if (!_Map.ContainsKey(index)) _Map[index] = new DataObject();
                    _Map[index].SetProperty(val, key.SubKeys);
                }
                else
                {
                    _Map[index] = val;
                }
            }
        }

        /// <summary>
        /// Parse errors surface as JSONException before anything is stored.
        /// </summary>
        public void SetPropertyJSONString(string key, string json)
        {
            DataObject jval = JSON.Parse(json);
            SetProperty(key, jval);
        }

        /// <summary>
        /// Position-based read for Arrays only. pos indexes dictionary order, so after deletions
        /// the remaining elements renumber from 0; other node kinds, or a pos at or past Size, give
        /// null.
        /// </summary>
        public DataObject GetElement(int pos)
        {
            if (Type == DataObjectType.Array && pos < _Map.Count)
            {
                return _Map.Values.ToList()[pos];
            }
            return null;
        }
        /// <summary>
        /// Replacing keeps the element's place; a null val removes it, and later elements move down
        /// one position. Positions at or past Size and non-Array nodes are ignored; Add appends.
        /// </summary>
        public void SetElement(int pos, DataObject val)
        {
            if (Type == DataObjectType.Array)
            {
                string index = _GetIndexKey(pos);
                if (index != null)
                {
                    if (val == null)
                    {
                        _RemoveEntry(index);
                    }
                    else
                    {
                        _Map[index] = val;
                    }
                }
            }
        }
        /// <summary>
        /// Dotted-path access: reading a missing path gives null, and assigning follows
        /// SetProperty, creating intermediate Objects.
        /// </summary>
        public DataObject this[string key]
        {
            get
            {
                return GetProperty(key);
            }
            set
            {
                SetProperty(key, value);
            }
        }
        public DataObject this[int pos]
        {
            get
            {
                return GetElement(pos);
            }
            set
            {
                SetElement(pos, value);
            }
        }
        /// <summary>
        /// Converts the stored text with the current culture: null gives 0, non-numeric text throws
        /// FormatException, and so does a stored double such as "4.5".
        /// </summary>
        public int GetValueInt()
        {
            return Convert.ToInt32(_Value);
        }
        public double GetValueDouble()
        {
            return Convert.ToDouble(_Value);
        }
        /// <summary>
        /// Only these three spellings of true count; any other text, including null, is false.
        /// bools stored by the constructor read "True", so they round-trip.
        /// </summary>
        public bool GetValueBool()
        {
            return _Value == "true" || _Value == "True" || _Value == "TRUE";
        }

        /// <summary>
        /// Child count for containers, 1 for any other kind except Unknown, and 0 for Unknown, so a
        /// parsed null reports 0.
        /// </summary>
        public int Size
        {
            get
            {
                if (Type == DataObjectType.Object) return _Map.Count;
                if (Type == DataObjectType.Array) return _Map.Count;
                if (Type != DataObjectType.Unknown) return 1;
                return 0;
            }
        }

        /// <summary>
        /// JSON.Stringify also reaches this when it renders array elements, so nested nodes
        /// serialize recursively.
        /// </summary>
        public override string ToString()
        {
            return JSON.Stringify(this);
        }
    }
}
