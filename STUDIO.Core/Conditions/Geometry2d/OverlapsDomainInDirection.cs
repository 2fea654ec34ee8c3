// Conditions on 2d geometry.
using STUDIO.Core.Geometry;

namespace STUDIO.Core.Conditions.Geometry2d
{
    /// <summary>
    /// Passes 2d objects whose extent along Direction (their bounding rectangle projected on the
    /// unit direction) overlaps or touches Domain.
    /// </summary>
    [Serializable]
    public class OverlapsDomainInDirection : Condition<IBoundable2d>
    {
        public Vector2d Direction { get; set; }

        public Domain Domain { get; set; }

        public OverlapsDomainInDirection(Vector2d direction, Domain domain)
        {
            Direction = direction;
            Domain = domain;
        }

        public override bool Check(IBoundable2d value)
        {
            var unit = Direction.Normalized();
            var corners = value.GetBoundingRectangle(unit).Corners;
            var extent = new Domain(corners.Select(p => p.Dot(unit)));
            return extent.DoesIntersect(Domain);
        }

        public override void Scale(double factor) => Domain.Scale(factor);

        public override string ToString() => $"Overlaps {Domain} along {Direction}";
    }
}
