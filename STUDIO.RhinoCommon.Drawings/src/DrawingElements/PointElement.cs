/*
 * Wraps Rhino point objects as stroke-role drawing elements and draws each one at its location.
 */
using STUDIO.Core.DataStructures.Attributes;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Drawing;
using Point = Rhino.Geometry.Point;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Holds Point geometry.
/// </summary>
public class PointElement : RhinoDrawingElement<Point>
{
    public override RenderRole RenderRole => RhinoCommon.Drawings.RenderRole.Stroke;

    public PointElement(IEnumerable<Point> geometry, 
        RhinoDrawingAttributes attributes)
        : base(geometry, attributes)
    {
    }

    public override IRhinoDrawingElement Create(IEnumerable<Point> geometry, RhinoDrawingAttributes attributes) => new PointElement(geometry, attributes);

    public override void Draw(Point item, DisplayPipeline pipeline)
    {
        // Points read the stroke colour, unlike hatches and annotations, which read the fill
        // colour; if no stroke colour is set, black is used.
        System.Drawing.Color color = Attributes.StrokeColor ?? Color.Black;
        pipeline.DrawPoint(item.Location, color);
    }
}
