// A key/value attribute attached to an object.
namespace STUDIO.Core.DataStructures.Attributes
{
    public class ObjectAttribute
    {
        public string Key { get; set; }
        public string Value { get; set; }

        public ObjectAttribute() { }
        public ObjectAttribute(string key, string value) { Key = key; Value = value; }

        /// <summary>
        /// Returns a new instance with the same Key and Value, so duplicated collections share no
        /// attribute objects.
        /// </summary>
        public ObjectAttribute Duplicate() => new ObjectAttribute(Key, Value);
        public override string ToString() => $"{Key}: {Value}";
    }
}
