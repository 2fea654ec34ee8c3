// Conditions: serializable predicates over one domain object, rescalable with unit changes.
// They travel in JSON by their runtime type (discriminated), also when held as an interface.
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.Conditions
{
    /// <summary>Untyped view of a condition (as carried through Grasshopper).</summary>
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface ICondition : IScalable
    {
        bool Check(object value);
    }

    /// <summary>A predicate over T. Contravariant: a condition on a base type checks any subtype.</summary>
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface ICondition<in T> : ICondition
    {
        bool Check(T value);
    }
}
