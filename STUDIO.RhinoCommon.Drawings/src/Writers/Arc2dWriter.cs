/*
 * Converts a 2D arc into one Rhino curve on the XY plane; the base class adds a hatch when one is
 * requested.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Arc2dWriter : RhinoCurveWriterBase<Arc2d>
{
    protected override IEnumerable<Rhino.Geometry.Curve> BuildCurves(Arc2d g)
        => [g.To3d(Core.Geometry.Plane.XY).ToRhinoCurve()];
}
