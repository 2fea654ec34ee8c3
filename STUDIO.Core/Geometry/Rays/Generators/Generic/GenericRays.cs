// Generators that do not depend on the item type.
namespace STUDIO.Core.Geometry.Rays.Generators.Generic
{
    /// <summary>A fixed 3-D origin (taken into the context plane) with a direction used in 2-D as given; serves any item.</summary>
    public class Explicit3d : IRayGenerator<object>
    {
        public Point3d Origin { get; set; }
        public Vector2d Direction { get; set; }

        public Explicit3d() { }
        public Explicit3d(Point3d origin, Vector2d direction) { Origin = origin; Direction = direction; }

        public IEnumerable<Ray2d> GetRays(object item, RayGenContext context)
        {
            var local = context?.Plane == null ? Origin : context.Plane.GetRelativeCoordinatesOf(Origin);
            return new[] { new Ray2d(new Point2d(local.X, local.Y), Direction.Duplicate()) };
        }

        public void Scale(double factor) => Origin = new Point3d(Origin.X * factor, Origin.Y * factor, Origin.Z * factor);
        public override string ToString() => $"Explicit 3d ({Origin}; {Direction})";
    }

    /// <summary>
    /// Rays placed relative to the rays of another generator: the origin at Location in each ray's
    /// frame (x along the ray, y along its left normal), the direction Direction turned the same way.
    /// </summary>
    public class RelativeRays : IRayGenerator<object>
    {
        public IRayGenerator Generator { get; set; }
        public Point2d Location { get; set; }
        public Vector2d Direction { get; set; }

        public RelativeRays() { }
        public RelativeRays(IRayGenerator generator, Point2d location, Vector2d direction)
        {
            Generator = generator; Location = location; Direction = direction;
        }

        public IEnumerable<Ray2d> GetRays(object item, RayGenContext context) =>
            GeneratorDispatch.GetRays(Generator, item, context).Select(r =>
            {
                var x = r.Direction.Normalized(); var y = x.GetNormal().Reverse();
                return new Ray2d(r.Origin + x * Location.X + y * Location.Y, x * Direction.X + y * Direction.Y);
            }).ToList();

        public void Scale(double factor)
        {
            Generator?.Scale(factor);
            Location = new Point2d(Location.X * factor, Location.Y * factor);
        }

        public override string ToString() => $"Relative ({Generator}; {Location}; {Direction})";
    }

    public static class RayRelativeFactory
    {
        public static IRayGenerator Create(IRayGenerator generator, Point2d location, Vector2d direction) =>
            new RelativeRays(generator, location, direction);
    }
}
