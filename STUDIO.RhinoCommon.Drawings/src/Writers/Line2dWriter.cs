/*
 * Converts a 2D line into one curve element directly, bypassing the curve writer base, so lines
 * never receive a hatch.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Line2dWriter : RhinoElementWriter<Line2d>
{
    public override IEnumerable<IRhinoDrawingElement> Convert(Line2d geometry, RhinoDrawingAttributes attributes)
    {
        return [new CurveElement([ geometry.To3d().ToRhinoCurve() ], attributes)];
    }
}
