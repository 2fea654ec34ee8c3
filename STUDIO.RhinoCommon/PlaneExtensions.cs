// Plane helpers on Rhino planes.
using Rhino.Geometry;

namespace STUDIO.RhinoCommon
{
    public static class PlaneExtensions
    {
        // The plane turned about its own normal so that its X axis follows `direction` projected
        // into the plane; origin and normal stay. A direction along the normal leaves the plane as is.
        public static Plane GetAlignedPlane(this Plane plane, Vector3d direction)
        {
            var z = plane.ZAxis;
            z.Unitize();
            var x = direction - z * (direction * z);
            if (x.Length < 1e-12 || !x.Unitize()) return plane;
            var y = Vector3d.CrossProduct(z, x);
            return new Plane(plane.Origin, x, y);
        }
    }
}
