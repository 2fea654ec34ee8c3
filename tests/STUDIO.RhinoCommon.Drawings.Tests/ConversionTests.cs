// STUDIO.Core geometry to Rhino and back, through STUDIO.RhinoCommon.Drawings's GeometryConversions as its callers use them.
using STUDIO.RhinoCommon.Extensions;
using Xunit;
using S = STUDIO.Core.Geometry;

public class ConversionTests
{
    /// <summary>
    /// xUnit's precision overload rounds both values to 9 decimal places before comparing, which
    /// absorbs floating-point noise from the conversions.
    /// </summary>
    static void Same(S.Triple expected, S.Triple actual)
    {
        Assert.Equal(expected.X, actual.X, 9);
        Assert.Equal(expected.Y, actual.Y, 9);
        Assert.Equal(expected.Z, actual.Z, 9);
    }

    /// <summary>
    /// Lets a Rhino point be checked with the same per-coordinate comparison.
    /// </summary>
    static void Same(S.Triple expected, Rhino.Geometry.Point3d actual) => Same(expected, new S.Triple(actual.X, actual.Y, actual.Z));

    [Fact]
    public void PolylineAndPlaneConvertToRhinoAndBackUnchanged()
    {
        // The last point repeats the first and the Z values differ, so the round trip must keep
        // the closing point and every height.
        var points = new[] { new S.Point3d(0, 0, 0), new S.Point3d(1200, 0, 5), new S.Point3d(1200, 600, -3), new S.Point3d(0, 0, 0) };
        var polyline = new S.Polyline(points);

        var rhinoPolyline = polyline.ToRhinoPolyline();
        Assert.Equal(points.Length, rhinoPolyline.Count);
        for (int i = 0; i < points.Length; i++) Same(points[i], rhinoPolyline[i]);
        var back = rhinoPolyline.ToStudioPolyline();
        Assert.Equal(points.Length, back.Points.Count);
        for (int i = 0; i < points.Length; i++) Same(points[i], back.Points[i]);

        // The writers' route: a polyline becomes a Rhino polyline curve, which reads back as a polyline.
        var curveBack = Assert.IsType<S.Polyline>(polyline.ToRhinoCurve().ToStudioCurve());
        for (int i = 0; i < points.Length; i++) Same(points[i], curveBack.Points[i]);

        // The axis vectors are not unit length, so the axis checks also require both sides to
        // scale them alike.
        var plane = new S.Plane(new S.Point3d(10, -20, 30), new S.Vector3d(1, 1, 0), new S.Vector3d(0, 0, 2));
        var rhinoPlane = plane.ToRhinoPlane();
        Same(plane.Origin, rhinoPlane.Origin);
        Same(plane.X, new S.Triple(rhinoPlane.XAxis.X, rhinoPlane.XAxis.Y, rhinoPlane.XAxis.Z));
        Same(plane.Z, new S.Triple(rhinoPlane.ZAxis.X, rhinoPlane.ZAxis.Y, rhinoPlane.ZAxis.Z));
        // A plane-local point lands on the same world point in both.
        Same(plane.Orient(new S.Point3d(3, 4, 5)), rhinoPlane.PointAt(3, 4, 5));
        var planeBack = rhinoPlane.ToStudioPlane();
        Same(plane.Origin, planeBack.Origin);
        Same(plane.X, planeBack.X);
        Same(plane.Y, planeBack.Y);
        Same(plane.Z, planeBack.Z);
    }

    [Fact]
    public void TransformConvertsToRhinoAndBackAndMovesPointsAlike()
    {
        // A rotation of pi/6 about Z composed with a translation, so the matrix has both rotation
        // and translation entries to carry across.
        var transform = S.Transform.CreateRotationAroundVector(new S.Vector3d(0, 0, 1), Math.PI / 6)
                        * S.Transform.CreateTranslation(new S.Triple(100, 200, 300));
        var rhino = transform.ToRhinoTransform();

        var point = new S.Point3d(7, -3, 11);
        // Transform changes the point it is called on, so a copy keeps point unchanged for the
        // second check below.
        var moved = point.Duplicate();
        moved.Transform(transform);
        Same(moved, rhino * new Rhino.Geometry.Point3d(7, -3, 11));

        var m = transform.Matrix;
        var n = rhino.ToStudioTransform().Matrix;
        // All sixteen entries must match exactly, with no tolerance, after the round trip.
        Assert.Equal(new[] { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24, m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 },
                     new[] { n.M11, n.M12, n.M13, n.M14, n.M21, n.M22, n.M23, n.M24, n.M31, n.M32, n.M33, n.M34, n.M41, n.M42, n.M43, n.M44 });

        // Callers move STUDIO objects with a Rhino transform (member.Transform(xform.ToStudioTransform())).
        var from = Rhino.Geometry.Plane.WorldXY;
        // With X axis world Y, Y axis world Z and so normal world X, PlaneToPlane sends (7, -3,
        // 11) to (5, 6, 7) + 7 Y - 3 Z + 11 X = (16, 13, 4), which the converted transform must
        // reproduce.
        var to = new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(5, 6, 7), new Rhino.Geometry.Vector3d(0, 1, 0), new Rhino.Geometry.Vector3d(0, 0, 1));
        var xform = Rhino.Geometry.Transform.PlaneToPlane(from, to);
        var q = point.Duplicate();
        q.Transform(xform.ToStudioTransform());
        Same(q, xform * new Rhino.Geometry.Point3d(7, -3, 11));
    }

    [Fact]
    public void MovingAPlaneKeepsItsAxes()
    {
        var plane = new S.Plane(new S.Point3d(1, 2, 3), new S.Vector3d(1, 0, 0), new S.Vector3d(0, 1, 0));
        // Moving (1, 2, 3) up by 100 gives origin (1, 2, 103); the axes are directions, so a
        // translation must leave them as they were.
        var moved = STUDIO.RhinoCommon.RhinoGeometryExtensions.STUDIOGeometryExtensions.Transform(plane, Rhino.Geometry.Transform.Translation(0, 0, 100));
        Same(new S.Triple(1, 2, 103), moved.Origin);
        Same(plane.X, moved.X);
        Same(plane.Y, moved.Y);
    }
}
