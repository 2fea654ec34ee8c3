using Rhino.Display;
using Rhino.Geometry;
using System.Drawing;
using STUDIO.Core.Drawings.Documents;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Holds annotation geometry (all of the following derive from AnnotationBase):
///  - TextEntity (all text, including dimension text)
///  - LinearDimension
///  - AngularDimension
///  - RadialDimension
///  - LeaderDimension
///  - Etc.
/// </summary>
public class AnnotationElement : RhinoDrawingElement<AnnotationBase>
{
    public override RenderRole RenderRole => RhinoCommon.Drawings.RenderRole.Text;

    public AnnotationElement(IEnumerable<AnnotationBase> geometry, RhinoDrawingAttributes attributes)
        : base(geometry, attributes)
    { }

    public override IRhinoDrawingElement Create(IEnumerable<AnnotationBase> geometry, RhinoDrawingAttributes attributes) => new AnnotationElement(geometry, attributes);

    public override void Draw(AnnotationBase item, DisplayPipeline pipeline)
    {
        // Annotations use FillColor, not StrokeColor, so text colour follows the fill setting.
        System.Drawing.Color color = Attributes.FillColor ?? Color.Black;
        pipeline.DrawAnnotation(item, color);
    }
}
