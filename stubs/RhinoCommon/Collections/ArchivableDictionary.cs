// Stand-in for RhinoCommon (Rhino is not available here): plain data only.
namespace Rhino.Collections
{
    using Rhino.Geometry;

    /// <summary>Named, versioned key/value store written to and read from binary archives.</summary>
    [Serializable]
    public class ArchivableDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        public ArchivableDictionary() { }
        public ArchivableDictionary(int version) { Version = version; }
        public ArchivableDictionary(int version, string name) { Version = version; Name = name; }
        public int Version { get; set; }
        public string Name { get; set; }
        public int Count => _items.Count;
        public string[] Keys => _items.Keys.ToArray();
        public object[] Values => _items.Values.ToArray();
        public object this[string key] { get => _items[key]; set => _items[key] = value; }
        public bool ContainsKey(string key) => _items.ContainsKey(key);
        public bool Remove(string key) => _items.Remove(key);
        public void Clear() => _items.Clear();
        public bool TryGetValue(string key, out object value) => _items.TryGetValue(key, out value);
        public bool Set(string key, string val) { _items[key] = val; return true; }
        public bool Set(string key, int val) { _items[key] = val; return true; }
        public bool Set(string key, double val) { _items[key] = val; return true; }
        public bool Set(string key, float val) { _items[key] = val; return true; }
        public bool Set(string key, bool val) { _items[key] = val; return true; }
        public bool Set(string key, long val) { _items[key] = val; return true; }
        public bool Set(string key, byte[] val) { _items[key] = val; return true; }
        public bool Set(string key, Guid val) { _items[key] = val; return true; }
        public bool Set(string key, Point3d val) { _items[key] = val; return true; }
        public bool Set(string key, Vector3d val) { _items[key] = val; return true; }
        public bool Set(string key, ArchivableDictionary val) { _items[key] = val; return true; }
        public bool Set(string key, IEnumerable<string> val) { _items[key] = val.ToArray(); return true; }
        public bool Set(string key, IEnumerable<int> val) { _items[key] = val.ToArray(); return true; }
        public bool Set(string key, IEnumerable<double> val) { _items[key] = val.ToArray(); return true; }
        public bool Set(string key, IEnumerable<Guid> val) { _items[key] = val.ToArray(); return true; }
        public string GetString(string key) => (string)_items[key];
        public string GetString(string key, string defaultValue) => _items.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public int GetInteger(string key) => (int)_items[key];
        public int GetInteger(string key, int defaultValue) => _items.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public double GetDouble(string key) => Convert.ToDouble(_items[key]);
        public double GetDouble(string key, double defaultValue) => _items.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public bool GetBool(string key) => (bool)_items[key];
        public bool GetBool(string key, bool defaultValue) => _items.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public Guid GetGuid(string key) => (Guid)_items[key];
        public Guid GetGuid(string key, Guid defaultValue) => _items.TryGetValue(key, out var v) && v is Guid g ? g : defaultValue;
        public ArchivableDictionary GetDictionary(string key) => _items[key] as ArchivableDictionary;
        public bool TryGetString(string key, out string value) { value = _items.TryGetValue(key, out var v) ? v as string : null; return value != null; }
        public bool TryGetInteger(string key, out int value) { value = 0; if (_items.TryGetValue(key, out var v) && v is int i) { value = i; return true; } return false; }
        public bool TryGetGuid(string key, out Guid value) { value = Guid.Empty; if (_items.TryGetValue(key, out var v) && v is Guid g) { value = g; return true; } return false; }
        public ArchivableDictionary Clone()
        {
            var d = new ArchivableDictionary(Version, Name);
            foreach (var kv in _items) d._items[kv.Key] = kv.Value is ArchivableDictionary ad ? ad.Clone() : kv.Value;
            return d;
        }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
