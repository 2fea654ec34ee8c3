// Ray perpendicular to a half-edge.
using STUDIO.Core.Geometry.Subdivision;

namespace STUDIO.Core.Geometry.Rays.Generators.HalfEdges
{
    /// <summary>
    /// A ray perpendicular to the half-edge, pointing into its face, from the point at the
    /// normalised parameter (0 origin, 1 destination) moved by offset along the edge.
    /// </summary>
    public class RayAt : IRayGenerator<HalfEdge2d>
    {
        public double Parameter { get; set; } = 0.5;
        public double Offset { get; set; }

        public RayAt() { }
        public RayAt(double parameter, double offset) { Parameter = parameter; Offset = offset; }

        public IEnumerable<Ray2d> GetRays(HalfEdge2d item, RayGenContext context)
        {
            var dir = item.ToVector().Normalized();
            var origin = item.ToLine2d().PointAtParameter(Parameter) + dir * Offset;
            return new[] { new Ray2d(origin, dir.GetNormal().Reverse()) };
        }

        public void Scale(double factor) => Offset *= factor;
        public override string ToString() => $"Ray At {Parameter} (offset {Offset})";
    }
}
