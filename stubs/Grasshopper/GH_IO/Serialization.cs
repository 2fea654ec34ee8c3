// Stand-in for GH_IO (Grasshopper is not available here): an in-memory chunk tree for the Set*/Get* calls.
using GH_IO.Types;

namespace GH_IO.Types
{
    public struct GH_Version
    {
        public int major, minor, revision;
        public GH_Version(int major, int minor, int revision) { this.major = major; this.minor = minor; this.revision = revision; }
        public override string ToString() => $"{major}.{minor}.{revision}";
    }
}

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        GH_IWriter CreateChunk(string name);
        GH_IWriter CreateChunk(string name, int index);
        void SetBoolean(string itemName, bool itemValue);
        void SetInt32(string itemName, int itemValue);
        void SetDouble(string itemName, double itemValue);
        void SetString(string itemName, string itemValue);
        void SetVersion(string itemName, int major, int minor, int revision);
    }

    /// <summary>
    /// The real GH_IReader also has ItemExists and TryGet methods, and both interfaces have many
    /// more Set and Get overloads. This stub defines only these.
    /// </summary>
    public interface GH_IReader
    {
        GH_IReader FindChunk(string name);
        GH_IReader FindChunk(string name, int index);
        bool GetBoolean(string itemName);
        int GetInt32(string itemName);
        double GetDouble(string itemName);
        string GetString(string itemName);
        GH_Version GetVersion(string itemName);
        void AddMessage(string m, GH_Message_Type t);
    }

    public enum GH_Message_Type { info, warning, error }

    /// <summary>One node of the chunk tree: named items plus named (and indexed) child chunks.</summary>
    public class GH_Chunk : GH_IWriter, GH_IReader
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private readonly List<GH_Chunk> _chunks = new List<GH_Chunk>();

        public GH_Chunk(string name, int index) { Name = name; Index = index; }

        public string Name { get; }
        public int Index { get; }

        public GH_IWriter CreateChunk(string name) => CreateChunk(name, -1);
        public GH_IWriter CreateChunk(string name, int index)
        {
            _chunks.RemoveAll(c => c.Name == name && c.Index == index);
            var chunk = new GH_Chunk(name, index);
            _chunks.Add(chunk);
            return chunk;
        }

        public GH_IReader FindChunk(string name) => FindChunk(name, -1);
        public GH_IReader FindChunk(string name, int index) => _chunks.FirstOrDefault(c => c.Name == name && c.Index == index);

        public void SetBoolean(string itemName, bool itemValue) => _items[itemName] = itemValue;
        public void SetInt32(string itemName, int itemValue) => _items[itemName] = itemValue;
        public void SetDouble(string itemName, double itemValue) => _items[itemName] = itemValue;
        public void SetString(string itemName, string itemValue) => _items[itemName] = itemValue;
        public void SetVersion(string itemName, int major, int minor, int revision) => _items[itemName] = new GH_Version(major, minor, revision);

        public bool GetBoolean(string itemName) => Get<bool>(itemName);
        public int GetInt32(string itemName) => Get<int>(itemName);
        public double GetDouble(string itemName) => Get<double>(itemName);
        public string GetString(string itemName) => Get<string>(itemName);
        public GH_Version GetVersion(string itemName) => Get<GH_Version>(itemName);

        /// <summary>Grasshopper adds this to the archive's message log; the stand-in keeps none.</summary>
        public void AddMessage(string m, GH_Message_Type t) { }

        private T Get<T>(string itemName)
        {
            if (!_items.TryGetValue(itemName, out object value))
                throw new KeyNotFoundException($"Item '{itemName}' does not exist in chunk '{Name}'.");
            if (value is T typed) return typed;
            throw new InvalidCastException($"Item '{itemName}' in chunk '{Name}' is a {value?.GetType().Name ?? "null"}, not a {typeof(T).Name}.");
        }
    }
}
