/*
 * Converts a 2D circle into a single NURBS curve on the XY plane, which the base class may pair
 * with a hatch.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Circle2dWriter : RhinoCurveWriterBase<Circle2d>
{
    protected override IEnumerable<Rhino.Geometry.Curve> BuildCurves(Circle2d g)
    {
        var inner = g.To3d(Core.Geometry.Plane.XY);
        // A Rhino Circle is a value type, not a Curve, so it has to be converted to NURBS to be
        // returned.
        var rhino = new Rhino.Geometry.Circle(inner.Plane.ToRhinoPlane(), inner.Radius);
        return [rhino.ToNurbsCurve()];
    }
}
