/*
 * Wraps Rhino curves as stroke-role drawing elements; each curve is drawn with a pen built from
 * the element's attributes, while baking, bounds and copying come from the generic base.
 */
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Holds any type of curve geometry (e.g. Line, PolyLine, Polycurve, Circle, Arc, etc.)
/// </summary>
public class CurveElement : RhinoDrawingElement<Curve>
{
    /// <summary>
    /// The stroke role is the value the base Bake hands to ToObjectAttributes.
    /// </summary>
    public override RenderRole RenderRole => RhinoCommon.Drawings.RenderRole.Stroke;

    public CurveElement(IEnumerable<Curve> geometry, RhinoDrawingAttributes attributes) : 
        base(geometry, attributes)
    { }

    public override IRhinoDrawingElement Create(IEnumerable<Curve> geometry, RhinoDrawingAttributes attributes)
        => new CurveElement(geometry, attributes);
        

    public override void Draw(Curve item, DisplayPipeline pipeline)
    {
        var pen = DrawingUtils.MakePen(Attributes, pipeline);
        pipeline.DrawCurve(item, pen);
    }
}
