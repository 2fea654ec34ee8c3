/*
 * Converts a 2D polycurve into one Rhino curve on the XY plane, which the base class may hatch.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class PolyCurve2dWriter : RhinoCurveWriterBase<PolyCurve2d>
{
    protected override IEnumerable<Rhino.Geometry.Curve> BuildCurves(PolyCurve2d g)
        => [g.To3d(Core.Geometry.Plane.XY).ToRhinoCurve()];
}
