// Conditions on objects that carry attributes.
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.Conditions.IAttributables
{
    /// <summary>Passes objects that have an attribute with the given key (any value).</summary>
    [Serializable]
    public class HasAttributeKey : Condition<IAttributable>
    {
        public string Key { get; set; }

        public HasAttributeKey(string key)
        {
            Key = key;
        }

        public override bool Check(IAttributable value)
            => value?.Attributes != null && value.Attributes.Any(a => a.Key == Key);

        public override string ToString() => "HasAttributeKey(" + Key + ")";
    }

    /// <summary>Passes objects that have an attribute with the given key and value.</summary>
    [Serializable]
    public class HasAttribute : Condition<IAttributable>
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public HasAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public override bool Check(IAttributable value)
            => value?.Attributes != null && value.Attributes.Any(a => a.Key == Key && a.Value == Value);

        public override string ToString() => "HasAttribute(" + Key + "=" + Value + ")";
    }
}
