// Conditions on half-edge lists (rings, openings).
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Conditions.PSub.HalfEdgeLists
{
    using HalfEdge2d = STUDIO.Core.Geometry.Subdivision.HalfEdge2d; // the type, not the namespace Conditions.HalfEdge2d
    /// <summary>
    /// Passes half-edge lists whose extent along Direction (the spread of their vertices projected
    /// on the unit direction) lies in Domain, within the active absolute tolerance.
    /// </summary>
    [Serializable]
    public class LengthInDirection : Condition<HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d>>
    {
        public Vector2d Direction { get; set; }

        public Domain Domain { get; set; }

        public bool Strict { get; set; }

        public LengthInDirection(Vector2d direction, Domain domain, bool strict)
        {
            Direction = direction;
            Domain = domain;
            Strict = strict;
        }

        public override bool Check(HalfEdgeList<Point2d, Line2d, Vertex2d, HalfEdge2d, Face2d> value)
        {
            if (value == null || value.Count == 0) return false;
            var unit = Direction.Normalized();
            var extent = new Domain(value.SelectMany(h => new[] { h.Origin.Location, h.Destination.Location }).Select(p => p.Dot(unit)));
            return Domain.Includes(extent.Size, Strict, Settings.ActiveSettings.AbsoluteTolerance);
        }

        public override void Scale(double factor) => Domain.Scale(factor);

        public override string ToString() => $"Length along {Direction} in {Domain}";
    }
}
