/*
 * Converts a 2D polyline into one Rhino curve that the base class may hatch; leader pointers and
 * text frames use it.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Polyline2dWriter : RhinoCurveWriterBase<Polyline2d>
{
    protected override IEnumerable<Rhino.Geometry.Curve> BuildCurves(Polyline2d g)
        => [g.To3d().ToRhinoCurve()];
}
