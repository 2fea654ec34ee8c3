// An operation that reshapes a tree in place (grouping, sorting, filtering, batching).
using System.Text.Json.Serialization;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;

namespace STUDIO.Core.DataStructures.Trees.Ops
{
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface ITreeOp<T> : INamed
    {
        void Apply(Node<T> root);
    }
}
