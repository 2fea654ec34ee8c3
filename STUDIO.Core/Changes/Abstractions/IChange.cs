// Changes: command-like mutations applied to a target object.
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;

namespace STUDIO.Core.Changes.Abstractions
{
    /// <summary>Untyped view of a change (as carried through Grasshopper).</summary>
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface IChange
    {
        void Apply(object target);
    }

    /// <summary>A mutation of a T. Contravariant: a change for a base type applies to any subtype.</summary>
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface IChange<in T> : IChange
    {
        void Apply(T target);
    }
}
