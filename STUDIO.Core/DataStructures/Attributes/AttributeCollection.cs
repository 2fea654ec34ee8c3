// Ordered string key -> string value attributes; a key appears once (adding it again replaces the value).
// Serialized as a JSON object {"key": "value", ...}.
using System.Collections;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace STUDIO.Core.DataStructures.Attributes
{
    /// <summary>
    /// The converter makes the collection travel as a flat JSON object of key/value pairs rather
    /// than as an array of attribute objects.
    /// </summary>
    [JsonConverter(typeof(AttributeCollectionJsonConverter))]
    public class AttributeCollection : IEnumerable<ObjectAttribute>
    {
        /// <summary>
        /// Insertion order is kept. Key uniqueness holds because the constructor, AddRange and the
        /// indexer setter all go through Add(ObjectAttribute).
        /// </summary>
        private readonly List<ObjectAttribute> _items = new List<ObjectAttribute>();

        public AttributeCollection() { }
        public AttributeCollection(IEnumerable<ObjectAttribute> attributes) { AddRange(attributes); }

        /// <summary>Value for the key, or null when absent; setting adds or replaces.</summary>
        public string this[string key]
        {
            // An absent key and a key stored with a null value both read as null here; only
            // TryGetValue tells them apart.
            get => TryGetValue(key, out var v) ? v : null;
            set => Add(key, value);
        }

        public void Add(string key, string value) => Add(new ObjectAttribute(key, value));

        public void Add(ObjectAttribute attribute)
        {
            // Null attributes are skipped without error.
            if (attribute == null) return;
            // Keys are compared with ordinal, case-sensitive string equality. A replaced attribute
            // keeps its position: adding ("a","2") to [a:1, b:3] gives [a:2, b:3].
            int i = _items.FindIndex(a => a.Key == attribute.Key);
            if (i >= 0) _items[i] = attribute; else _items.Add(attribute);
        }

        public void AddRange(IEnumerable<ObjectAttribute> attributes)
        {
            if (attributes == null) return;
            foreach (var a in attributes) Add(a);
        }

        public bool TryGet(string key, out ObjectAttribute attribute)
        {
            attribute = _items.Find(a => a.Key == key);
            return attribute != null;
        }

        public bool TryGetValue(string key, out string value)
        {
            bool found = TryGet(key, out var a);
            value = a?.Value;
            return found;
        }

        /// <summary>
        /// The list is a new copy, but it holds the same attribute instances; Duplicate copies
        /// those too.
        /// </summary>
        public List<ObjectAttribute> GetAllAttributes() => _items.ToList();

        public AttributeCollection Duplicate() => new AttributeCollection(_items.Select(a => a.Duplicate()));

        public IEnumerator<ObjectAttribute> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class AttributeCollectionJsonConverter : JsonConverter<AttributeCollection>
    {
        public override AttributeCollection Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null yields a null collection, not an empty one.
            if (reader.TokenType == JsonTokenType.Null) return null;
            var result = new AttributeCollection();
            if (reader.TokenType != JsonTokenType.StartObject) throw new JsonException("Expected an object for AttributeCollection.");
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                // Each loop pass starts on a property name, which becomes the key; the next Read
                // moves to its value.
                string key = reader.GetString();
                reader.Read();
                // Non-string values are stored as raw JSON text: {"n": 5} stores "5", and a nested
                // object keeps its text. ParseValue consumes the whole nested value so the loop
                // resumes at the next name. A repeated JSON key replaces the earlier value through
                // Add.
                result.Add(key, reader.TokenType == JsonTokenType.Null ? null
                    : reader.TokenType == JsonTokenType.String ? reader.GetString()
                    : JsonDocument.ParseValue(ref reader).RootElement.GetRawText());
            }
            return result;
        }

        public override void Write(Utf8JsonWriter writer, AttributeCollection value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            foreach (var a in value)
            {
                // A null value is written as JSON null so it reads back as null. A null key
                // becomes an empty property name.
                if (a.Value == null) writer.WriteNull(a.Key ?? string.Empty);
                else writer.WriteString(a.Key ?? string.Empty, a.Value);
            }
            writer.WriteEndObject();
        }
    }
}
