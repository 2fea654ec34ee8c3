/*
 * Abstract base for strategies that act on half-edges; its JSON converter attribute routes
 * serialization of its subclasses through a discriminated converter.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge
{
    [JsonConverter(typeof(DiscriminatedConverter<EdgeStrategy>))]
    public abstract class EdgeStrategy : ComponentStrategy<HalfEdge2d>, IEdgeStrategy
    {

    }
}
