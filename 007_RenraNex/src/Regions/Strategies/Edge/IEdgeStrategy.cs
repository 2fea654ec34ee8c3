using RenraNex.Regions.Strategies.Component;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.Strategies.Edge
{
    /// <summary>
    /// A region strategy that works half-edge by half-edge.
    /// </summary>
    public interface IEdgeStrategy : IComponentStrategy<HalfEdge2d>
    {
    }
}
