// Rules of STUDIO.Core geometry that the jobs rest on.
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Enums;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Line2dIntersection;
using STUDIO.Core.Geometry.Intersect.Results;
using STUDIO.Core.Geometry.Units;
using STUDIO.Core.Geometry.Units.Utilities;
using Xunit;

namespace STUDIO.Core.Tests
{
    public class GeometryTests
    {
        private static void Near(double x, double y, double z, Triple p, double tol = 1e-9)
        {
            Assert.True(Math.Abs(p.X - x) <= tol && Math.Abs(p.Y - y) <= tol && Math.Abs(p.Z - z) <= tol, $"expected {x},{y},{z} got {p}");
        }

        // A tilted plane away from the origin.
        private static Plane Tilted() => new Plane(new Point3d(10, -5, 3), new Vector3d(1, 1, 0), new Vector3d(0, 0, 1));

        [Fact]
        public void PlaneAndWorldTransformsRoundTrip()
        {
            var plane = Tilted();
            var world = new Point3d(4, 7, -2);

            // World -> plane-local agrees with GetRelativeCoordinatesOf, and plane -> world undoes it.
            var local = world.Duplicate();
            local.Transform(Transform.CreatePlaneToWorldTransform(plane));
            var rel = plane.GetRelativeCoordinatesOf(world);
            Near(rel.X, rel.Y, rel.Z, local);
            local.Transform(Transform.CreateWorldToPlaneTransform(plane));
            Near(4, 7, -2, local);
            Near(4, 7, -2, plane.Orient(rel));

            // A profile drawn in world XY is placed on the plane: (1, 2) lands at Origin + X + 2Y.
            var profilePoint = new Point3d(1, 2, 0);
            profilePoint.Transform(Transform.CreateWorldToPlaneTransform(plane));
            var expected = plane.Origin + plane.X + plane.Y * 2;
            Near(expected.X, expected.Y, expected.Z, profilePoint);

            // Vectors ignore the translation part.
            var v = new Vector3d(1, 0, 0);
            v.Transform(Transform.CreateWorldToPlaneTransform(plane));
            Near(plane.X.X, plane.X.Y, plane.X.Z, v);

            // 2d <-> 3d through the plane keeps in-plane points; the height is dropped.
            var onPlane = plane.Orient(new Point3d(3, -4, 0));
            Near(onPlane.X, onPlane.Y, onPlane.Z, onPlane.To2d(plane).To3d(plane));
            var above = plane.Orient(new Point3d(3, -4, 5));
            Near(onPlane.X, onPlane.Y, onPlane.Z, above.To2d(plane).To3d(plane));

            // Plane to plane keeps plane-local coordinates.
            var target = new Plane(new Point3d(-1, 2, 8), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));
            var moved = plane.Orient(new Point3d(1, 2, 3));
            moved.Transform(Transform.CreatePlaneToPlaneTransform(plane, target));
            Near(1, 2, 3, target.GetRelativeCoordinatesOf(moved));

            // Composition: a * b applies a, then b.
            var p = new Point3d(1, 0, 0);
            p.Transform(Transform.CreateScale(2) * Transform.CreateTranslation(new Vector3d(0, 0, 1)));
            Near(2, 0, 1, p);
        }

        [Fact]
        public void PointEqualityIsTolerantAndNullSafe()
        {
            Point3d none = null;
            Assert.True(none == null);
            Assert.False(new Point3d(1, 2, 3) == none);
            // Within the absolute tolerance (0.001) points are equal, and duplicates collapse in a set.
            Assert.True(new Point3d(1, 2, 3) == new Point3d(1.0005, 2, 3));
            Assert.True(new Point3d(1, 2, 3) != new Point3d(1.002, 2, 3));
            Assert.Equal(2, new HashSet<Point3d> { new Point3d(0, 0, 0), new Point3d(0, 0.0004, 0), new Point3d(5, 0, 0) }.Count);
            Assert.True(new Point2d(1, 1).Equals(new Point2d(1, 1.0009)));
        }

        [Fact]
        public void DomainInclusionAtTolerance()
        {
            var d = new Domain(10, 0); // reversed: Start > End
            Assert.Equal(0, d.Min);
            Assert.Equal(10, d.Max);
            Assert.Equal(1, d.TestNumberInclusion(5));
            Assert.Equal(0, d.TestNumberInclusion(10));          // on an end
            Assert.Equal(0, d.TestNumberInclusion(10.05, 0.1));  // within tolerance of an end
            Assert.Equal(0, d.TestNumberInclusion(9.95, 0.1));   // inside, but not by more than tolerance
            Assert.Equal(-1, d.TestNumberInclusion(10.2, 0.1));
            Assert.Equal(0, d.TestNumberInclusion(0, double.NaN));

            Assert.True(d.Includes(10, false, 0));
            Assert.False(d.Includes(10, true, 0));
            Assert.True(d.Includes(10.05, false, 0.1));
            Assert.False(d.Includes(9.95, true, 0.1));

            Assert.Equal(Containment.CrossesInclusive, d.Contains(0, 0.001));
            Assert.Equal(Containment.Outside, d.Contains(-1, 0.001));

            // Parameters follow Start -> End, also when reversed.
            Assert.Equal(7.5, d.RemapParameterToValue(0.25));
            Assert.Equal(0.25, d.RemapValueToParameter(7.5));
        }

        [Fact]
        public void DomainSetOperations()
        {
            var union = Domain.CreateUnion(new[] { new Domain(5, 3), new Domain(0, 1), new Domain(1, 2), new Domain(2.5, 4) });
            Assert.Equal(2, union.Count);
            Assert.Equal((0.0, 2.0), (union[0].Start, union[0].End)); // touching domains merge
            Assert.Equal((2.5, 5.0), (union[1].Start, union[1].End)); // overlapping merge; reversed becomes increasing

            var diff = Domain.CreateDifference(new Domain(0, 10), new[] { new Domain(2, 3), new Domain(2.5, 4), new Domain(9, 12) });
            Assert.Equal(new[] { (0.0, 2.0), (4.0, 9.0) }, diff.Select(x => (x.Start, x.End)));
            Assert.Empty(Domain.CreateDifference(new Domain(0, 1), new[] { new Domain(-1, 2) }));

            var both = Domain.CreateIntersection(new[] { new Domain(0, 10), new Domain(8, 3), new Domain(5, 20) });
            Assert.Equal((5.0, 8.0), (both.Start, both.End));
            Assert.Null(Domain.Intersection(new Domain(0, 1), new Domain(2, 3)));
            Assert.True(new Domain(0, 1).DoesIntersect(new Domain(1, 2)));
            Assert.False(new Domain(0, 1).DoesIntersect(new Domain(1.1, 2)));
        }

        [Fact]
        public void CollinearLineBooleans()
        {
            // Two overlapping pieces and one apart on the X axis, one parallel line off the axis.
            var lines = new[]
            {
                new Line(new Point3d(0, 0, 0), new Point3d(4, 0, 0)),
                new Line(new Point3d(6, 0, 0), new Point3d(3, 0, 0)),
                new Line(new Point3d(8, 0, 0), new Point3d(9, 0, 0)),
                new Line(new Point3d(0, 1, 0), new Point3d(2, 1, 0)),
            };
            var union = Line.CreateBooleanUnion(lines);
            Assert.Equal(3, union.Count);
            Near(0, 0, 0, union[0].Start); Near(6, 0, 0, union[0].End);
            Near(8, 0, 0, union[1].Start); Near(9, 0, 0, union[1].End);
            Near(0, 1, 0, union[2].Start);

            // A gap within the absolute tolerance (0.001) is closed.
            var closed = Line.CreateBooleanUnion(new[] { new Line(new Point3d(0, 0, 0), new Point3d(1, 0, 0)), new Line(new Point3d(1.0005, 0, 0), new Point3d(2, 0, 0)) });
            Assert.Single(closed);

            // Intersection follows the first line's direction; disjoint or non-parallel gives null.
            var overlap = Line.CreateBooleanIntersection(new[] { new Line(new Point3d(5, 0, 0), new Point3d(0, 0, 0)), new Line(new Point3d(2, 0, 0), new Point3d(9, 0, 0)) });
            Near(5, 0, 0, overlap.Start); Near(2, 0, 0, overlap.End);
            Assert.Null(Line.CreateBooleanIntersection(new[] { lines[0], lines[2] }));
            Assert.Null(Line.CreateBooleanIntersection(new[] { lines[0], new Line(new Point3d(0, 0, 0), new Point3d(1, 1, 0)) }));

            // Difference cuts holes; a cutter off the axis does nothing.
            var diff = Line.CreateBooleanDifference(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0)),
                new[] { new Line(new Point3d(2, 0, 0), new Point3d(3, 0, 0)), new Line(new Point3d(9, 0, 0), new Point3d(12, 0, 0)), new Line(new Point3d(5, 1, 0), new Point3d(6, 1, 0)) });
            Assert.Equal(2, diff.Count);
            Near(0, 0, 0, diff[0].Start); Near(2, 0, 0, diff[0].End);
            Near(3, 0, 0, diff[1].Start); Near(9, 0, 0, diff[1].End);

            // The 2d forms give the same results in the plane.
            var diff2d = Line2d.CreateBooleanDifference(new Line2d(new Point2d(0, 0), new Point2d(0, 10)), new[] { new Line2d(new Point2d(0, 4), new Point2d(0, 6)) });
            Assert.Equal(new[] { 4.0, 4.0 }, diff2d.Select(l => l.Length).ToArray());
        }

        [Fact]
        public void LinePlaneIntersectionsAtTolerance()
        {
            var plane = new Plane(new Point3d(0, 0, 5), Vector3d.WorldZ);

            // A crossing line hits once, at the right parameter.
            Assert.True(CurvePlane.Intersect(new Line(new Point3d(1, 1, 0), new Point3d(1, 1, 10)), plane, 0.01, 0.01, out var hits));
            var hit = Assert.IsType<Curve3dHit.PointHit>(Assert.Single(hits));
            Near(1, 1, 5, hit.Point); Assert.Equal(0.5, hit.Parameter, 9);

            // A line stopping short of the plane counts within the tolerance, not beyond it.
            Assert.True(CurvePlane.Intersect(new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 4.995)), plane, 0.01, 0.01, out _));
            Assert.False(CurvePlane.Intersect(new Line(new Point3d(0, 0, 0), new Point3d(0, 0, 4.98)), plane, 0.01, 0.01, out _));

            // A line lying in the plane (within the overlap tolerance) is one overlap.
            Assert.True(CurvePlane.Intersect(new Line(new Point3d(0, 0, 5.005), new Point3d(3, 0, 5)), plane, 0.01, 0.01, out hits));
            var o = Assert.IsType<Curve3dHit.OverlapHit>(Assert.Single(hits));
            Near(3, 0, 5, o.End);

            // Three planes meet at one point; near-parallel normals are refused at the tolerance given.
            var xPlane = new Plane(new Point3d(2, 0, 0), Vector3d.WorldX);
            var yPlane = new Plane(new Point3d(0, -3, 0), Vector3d.WorldY);
            Assert.True(PlanePlanePlane.Intersect(plane, xPlane, yPlane, out var corner));
            Near(2, -3, 5, corner);
            var almostX = new Plane(new Point3d(0, 0, 0), new Vector3d(1, 0.05, 0));
            Assert.True(PlanePlanePlane.Intersect(plane, xPlane, almostX, 0.01, out _));
            Assert.False(PlanePlanePlane.Intersect(plane, xPlane, almostX, 0.1, out var none));
            Assert.Null(none);

            // Two planes meet along a line lying in both; parallel planes do not meet.
            Assert.True(PlanePlane.Intersect(plane, xPlane, out var axis));
            Assert.Equal(0, Math.Abs(axis.Direction.Dot(Vector3d.WorldZ)), 9);
            Assert.Equal(0, Math.Abs(axis.Direction.Dot(Vector3d.WorldX)), 9);
            Near(2, axis.Start.Y, 5, axis.Start);
            Assert.False(PlanePlane.Intersect(plane, plane.Offset(1), out _));

            // 2d segments: a crossing, a near miss within tolerance, and a collinear overlap.
            var a = new Line2d(new Point2d(0, 0), new Point2d(10, 0));
            var cross = Line2dLine2dIntersection.SegementIntersect(a, new Line2d(new Point2d(4, -1), new Point2d(4, 1)), 0.01);
            Assert.True(cross.IsPoint); Assert.Equal(0.4, cross.ParameterA, 9);
            Assert.NotNull(Line2dLine2dIntersection.SegementIntersect(a, new Line2d(new Point2d(4, 0.005), new Point2d(4, 1)), 0.01));
            Assert.Null(Line2dLine2dIntersection.SegementIntersect(a, new Line2d(new Point2d(4, 0.02), new Point2d(4, 1)), 0.01));
            var lap = Line2dLine2dIntersection.SegementIntersect(a, new Line2d(new Point2d(12, 0), new Point2d(7, 0)), 0.01);
            Assert.False(lap.IsPoint); Assert.Equal(3, lap.Overlap.Length, 9);
        }

        [Fact]
        public void UnitConversionFactors()
        {
            Assert.Equal(25.4, LengthUnitHelpers.GetConversionFactor(LengthUnits.Inches, LengthUnits.Millimeters), 9);
            Assert.Equal(12, LengthUnitHelpers.GetConversionFactor(LengthUnits.Feet, LengthUnits.Inches), 9);
            Assert.Equal(1 / 304.8, LengthUnitHelpers.GetConversionFactor(LengthUnits.Millimetres, LengthUnits.Feet), 12);
            Assert.Equal(1000, LengthUnitHelpers.GetConversionFactor(LengthUnits.Meter, LengthUnits.Millimetre), 9);
            // Both spellings are one unit; fractional inches are inches.
            Assert.Equal(1, LengthUnitHelpers.GetConversionFactor(LengthUnits.Inch, LengthUnits.Inches));
            Assert.Equal(1, LengthUnitHelpers.GetConversionFactor(LengthUnits.US_Imperial_Fractional_Inch_8, LengthUnits.Inch), 12);
            // Converting there and back is the identity.
            Assert.Equal(1, LengthUnitHelpers.GetConversionFactor(LengthUnits.Yard, LengthUnits.Centimeter)
                            * LengthUnitHelpers.GetConversionFactor(LengthUnits.Centimeter, LengthUnits.Yard), 12);
        }

        private static string Fmt(string code, double value, LengthUnits units) =>
            string.Format(LengthFormatProvider.Instance, "{0:" + code + "}", new Length(value, units));

        [Fact]
        public void LengthFormatsForSchedulesAndDimensions()
        {
            // Feet and inches to a 16th (the schedule default), from inches and from millimetres.
            Assert.Equal("5'-3 1/16\"", Fmt("FI16", 63.0625, LengthUnits.Inches));
            Assert.Equal("1'-0\"", Fmt("FI16", 11.99, LengthUnits.Inch));            // rounding carries into the foot
            Assert.Equal("3'-3 3/8\"", Fmt("FI16", 1000, LengthUnits.Millimeters));
            // Inches with reduced fractions; fractional-inch units show as eighths by default.
            Assert.Equal("2 1/2\"", Fmt("I32", 2.5, LengthUnits.Inches));
            Assert.Equal("3 1/8\"", new Length(3.1, LengthUnits.US_Imperial_Fractional_Inch_8).ToString());
            // Any other code is a number format in the length's own units.
            Assert.Equal("1200.50", Fmt("0.00", 1200.5, LengthUnits.Millimeters));
        }
    }
}
