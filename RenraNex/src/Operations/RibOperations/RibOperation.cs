/*
 * Base for operations placed at a distance along a member axis and described by curves drawn in a
 * local frame at that spot. A subclass fills Curves in Compute; Get3dCurves then builds the local
 * plane at Location and maps a duplicate of each curve onto it, so the stored curves stay local.
 * Lines and polylines are mapped point by point, while rectangles and circles have their base
 * plane reoriented. Any other curve type maps to null.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Markup;
using RenraNex.Members;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Operations.RibOperations
{
    public class RibOperation : IOperation
    {
        public double Location { get; set; } = 0;
        public string Name { get; set; }
        public RibOperationType RibOperationType { get; set; }
        public List<Curve> Curves { get; set; }

        public IOperation Duplicate()
        {
            // MemberwiseClone copies the reference fields, so the duplicate gets a new list of its
            // own but shares the same curve objects.
            var duplicate = (RibOperation)MemberwiseClone();
            duplicate.Curves = Curves == null ? null : new List<Curve>(Curves);
            return duplicate;
        }

        internal virtual void Compute()
        {

        }

        internal Plane GetLocationPlane(Member member)
        {
            // Location is divided by the axis length before sampling: Location 5 on an axis of
            // length 20 samples parameter 0.25.
            var parameter = this.Location / member.Axis.Length;
            var origin = member.Axis.PointAtParameter(parameter);
            var directionX = member.Axis.DirectionAtParameter(parameter);
            // The plane's X follows the axis and its Y lies across the member, so a local point
            // (a, b) means a along the axis and b sideways.
            var directionY = member.Normal.Cross(directionX);
            return new Plane(origin, directionX, directionY);
        }

        public List<Curve> Get3dCurves(Member member)
        {
            // Build Standoff Plane
            var plane = GetLocationPlane(member);

            // Move curve profiles
            var curves2d = new List<Curve>();
            // Curves must already be filled, normally by Compute; a null list throws when the loop
            // starts.
            foreach (var curve in Curves)
            {
                var duplicate = curve.Duplicate();
                // Remap returns null for unsupported types, and that null is added to the result
                // list unchanged.
                var curve3d = Remap(duplicate, plane);
                curves2d.Add(curve3d);
            }

            // Return Curves
            return curves2d;
        }

        private Curve Remap(ICurve curve, Plane plane3d)
        {
            switch (curve)
            {
                case Line line:
                    var startP3d = plane3d.OrientTriple(line.Start);
                    var endP3d = plane3d.OrientTriple(line.End);
                    return new Line(startP3d, endP3d);

                case Polyline polyline:
                    return new Polyline(polyline.Points.Select(p => plane3d.OrientTriple(p)));

                case Rectangle rectangle:
                    var plane = OrientPlane(rectangle.BasePlane, plane3d);
                    return new Rectangle(rectangle.X, rectangle.Y, plane);

                case Circle circle:
                    return new Circle(OrientPlane(circle.Plane, plane3d), circle.Radius);

                default:
                    return null;
            }
        }

        private Plane OrientPlane(Plane plane, Plane to)
        {
            // The origin is read as coordinates in world XY and re-expressed in the target plane,
            // while the axes are oriented as vectors, so they are rotated without being moved.
            var origin = OrientTripleFrom(plane.Origin, Plane.XY, to);
            var xAxis = to.OrientVector(plane.X);
            var yAxis = to.OrientVector(plane.Y);
            return new Plane(origin, xAxis, yAxis);
        }

        private Triple OrientTripleFrom(Triple point, Plane from, Plane to)
        {
            var point2d = from.GetRelativeCoordinatesOf(point);
            return to.OrientTriple(point2d);
        }

        public void Scale(double factor)
        {
            // Only Location is scaled; curve geometry is rebuilt by Compute rather than scaled.
            Location *= factor;
        }
    }
}
