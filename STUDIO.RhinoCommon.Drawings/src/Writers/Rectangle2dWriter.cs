/*
 * Turns a rectangle into one Rhino curve by way of its polyline form.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Rectangle2dWriter : RhinoCurveWriterBase<Rectangle2d>
{
    /// <summary>
    /// The rectangle becomes a 2D polyline, then 3D, then a Rhino curve, returned as a one-element
    /// collection.
    /// </summary>
    protected override IEnumerable<Rhino.Geometry.Curve> BuildCurves(Rectangle2d g)
        => [g.ToPolyline2d().To3d().ToRhinoCurve()];
}
