using RenraNex.Regions.Strategies.Component;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge
{
    /// <summary>
    /// A region strategy that works half-edge by half-edge.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IEdgeStrategy>))]
    public interface IEdgeStrategy : IComponentStrategy<HalfEdge2d>
    {
    }
}
