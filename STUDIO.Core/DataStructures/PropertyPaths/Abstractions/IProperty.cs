// A typed property accessor (one segment, or a path of segments) read through object values.
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.DataStructures.PropertyPaths.Abstractions
{
    [JsonConverter(typeof(DiscriminatedConverter<IProperty>))]
    public interface IProperty
    {
        string Name { get; }
        Type InputType { get; }
        Type OutputType { get; }
        /// <summary>The property of the object, or null when the object is null or not of InputType.</summary>
        object GetValue(object obj);
    }
}
