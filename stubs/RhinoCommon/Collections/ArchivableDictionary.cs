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
        public ArchivableDictionary(int version, string name) { Version = version; Name = name; }
        public int Version { get; set; }
        public string Name { get; set; }
        public int Count => _items.Count;
        public object this[string key] { get => _items[key]; set => _items[key] = value; }
        public bool ContainsKey(string key) => _items.ContainsKey(key);
        public bool Set(string key, string val) { _items[key] = val; return true; }
        public bool Set(string key, int val) { _items[key] = val; return true; }
        public bool Set(string key, Guid val) { _items[key] = val; return true; }
        public bool Set(string key, IEnumerable<double> val) { _items[key] = val.ToArray(); return true; }
        public bool Set(string key, GeometryBase val) { _items[key] = val; return true; }
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
