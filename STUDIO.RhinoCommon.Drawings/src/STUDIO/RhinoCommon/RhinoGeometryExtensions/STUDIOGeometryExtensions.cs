/*
 * Applies a RhinoCommon transform to STUDIO geometry by converting each point to a Rhino Point3d,
 * transforming it and converting it back. Curves and planes are rebuilt from transformed points
 * and axes as new objects.
 */
using STUDIO.Core.Geometry;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Linq;

namespace STUDIO.RhinoCommon.RhinoGeometryExtensions
{
    public static class STUDIOGeometryExtensions
    {
        /// <summary>
        /// Treats the triple as a position, so any translation in the transform moves it.
        /// </summary>
        public static Triple Transform(this Triple triple, Rhino.Geometry.Transform transform)
        {
            var point = triple.ToPoint3d();
            point.Transform(transform);
            return point.ToTriple();
        }

        // Transformation method for a curve
        public static ICurve Transform(this ICurve curve, Rhino.Geometry.Transform transform)
        {
            switch (curve)
            {
                case Line line:
                    return new Line(line.Start.Transform(transform), line.End.Transform(transform));
                case Polyline polyline:
                    return new Polyline(polyline.Points.Select(p => p.Transform(transform)));
                default:
                    // Only lines and polylines are handled; any other curve type throws.
                    throw new NotImplementedException("Conversion for this type of curve is not implemented.");
            }
        }

        // Transformation method for a plane
        public static Plane Transform(this Plane plane, Rhino.Geometry.Transform transform)
        {
            // The origin uses the point overload and moves with translation, while the X and Y
            // axes are transformed as directions.
            return new Plane(plane.Origin.Transform(transform), TransformVector(plane.X, transform), TransformVector(plane.Y, transform));
        }

        // Transforms a direction, ignoring any translation in the transform
        private static Triple TransformVector(Triple triple, Rhino.Geometry.Transform transform)
        {
            var vector = new Rhino.Geometry.Vector3d(triple.ToPoint3d());
            vector.Transform(transform);
            // Goes through Point3d to reuse the point-to-triple conversion.
            return new Rhino.Geometry.Point3d(vector).ToTriple();
        }
    }
}
