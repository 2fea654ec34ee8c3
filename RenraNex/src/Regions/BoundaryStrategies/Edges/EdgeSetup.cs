/*
 * Base for a per-edge rule: a condition chooses which boundary half-edges the setup applies to,
 * and Evaluate creates its members and reports their ids. Scaling only reaches the condition.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;

namespace RenraNex.Regions.BoundaryStrategies.Edges
{
    [JsonConverter(typeof(InterfaceJsonConverter<EdgeSetup>))]
    public abstract class EdgeSetup : IScalable
    {
        public ICondition<IHalfEdge<Point2d, Line2d>> Condition { get; set; }

        public EdgeSetup(ICondition<IHalfEdge<Point2d, Line2d>> condition)
        {
            // A null condition becomes a TrueCondition, so the setup matches every edge.
            Condition = condition ?? new TrueCondition<IHalfEdge<Point2d, Line2d>>();
        }

        internal abstract EdgeSetupResult Evaluate(IHalfEdge<Point2d, Line2d> edge, Region region);

        public void Scale(double factor)
        {
            Condition.Scale(factor);
        }
    }
}
