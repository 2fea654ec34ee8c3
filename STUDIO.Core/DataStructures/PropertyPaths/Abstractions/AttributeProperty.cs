// Reads the value of one attribute key (empty string when absent).
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures.PropertyPaths.Abstractions
{
    public class AttributeProperty : PropertyBase<IAttributable, string>
    {
        public string Key { get; set; }

        /// <summary>
        /// The parameterless constructor lets the registry create a sample instance; "Key" is only
        /// the initial key name.
        /// </summary>
        public AttributeProperty() : this("Key") { }
        public AttributeProperty(string key) { Key = key; }

        public override string Name => "Attribute";

        /// <summary>
        /// A null object, null Attributes or an absent key all give an empty string. A key stored
        /// with a null value gives null.
        /// </summary>
        public override string Get(IAttributable obj) =>
            obj?.Attributes != null && obj.Attributes.TryGetValue(Key, out var v) ? v : string.Empty;
    }
}
