using Rhino.Display;
using System.Drawing;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Essentially, this is a convenience override that simplifies the drawing process, since Rhino can figure out to use the HatchFillType.Solid as a solid fill.
/// </summary>
public class HatchElement : RhinoDrawingElement<Rhino.Geometry.Hatch>
{
    public override RenderRole RenderRole => RhinoCommon.Drawings.RenderRole.Fill;

    public HatchElement(IEnumerable<Rhino.Geometry.Hatch> geometry, RhinoDrawingAttributes attributes)
        : base(geometry, attributes)
    { }

    public override IRhinoDrawingElement Create(IEnumerable<Rhino.Geometry.Hatch> geometry, RhinoDrawingAttributes attributes) => new HatchElement(geometry, attributes);
        
    public override void Draw(Rhino.Geometry.Hatch item, DisplayPipeline pipeline)
    {
        System.Drawing.Color color = Attributes.FillColor ?? Color.Black;
        pipeline.DrawHatch(item, color, color);
    }
}
