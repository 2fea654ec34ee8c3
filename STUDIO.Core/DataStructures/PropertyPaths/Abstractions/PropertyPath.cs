// A chain of property segments: each segment reads from the previous segment's value.
using System.Text.Json.Serialization;

namespace STUDIO.Core.DataStructures.PropertyPaths.Abstractions
{
    public class PropertyPath<TRoot, TOut> : IProperty
    {
        public List<IProperty> Segments { get; }

        [JsonConstructor]
        public PropertyPath(List<IProperty> segments) { Segments = segments ?? new List<IProperty>(); }

        public string Name => string.Join(".", Segments.Select(s => s?.Name));
        [JsonIgnore] public Type InputType => typeof(TRoot);
        /// <summary>Output type of the last segment (TOut when there is none).</summary>
        [JsonIgnore] public Type OutputType => Segments.LastOrDefault()?.OutputType ?? typeof(TOut);

        /// <summary>Reads each segment in turn; null as soon as a value is null. With no segments, the object itself.</summary>
        public object GetValue(object obj)
        {
            object value = obj;
            foreach (var segment in Segments)
            {
                if (value == null) return null;
                value = segment.GetValue(value);
            }
            return value;
        }

        public override string ToString() => Name;
    }
}
