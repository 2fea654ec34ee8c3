/*
 * Turns 2D text into a Rhino text entity on world XY using the attributes' dimension style, and
 * wraps it as an annotation element.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Text2dWriter : RhinoElementWriter<Text2d>
{
    public override IEnumerable<IRhinoDrawingElement> Convert(Text2d geometry, RhinoDrawingAttributes attributes)
    {
        var dimStyle = attributes.GetDimensionStyle();
        TextEntity textEntity = geometry.ToRhinoTextEntity(Rhino.Geometry.Plane.WorldXY, dimStyle);
        // An explicit text height in the attributes overrides the height the entity got from the
        // style.
        if (attributes.TextHeight.HasValue)
            textEntity.TextHeight = attributes.TextHeight.Value;
        return [new AnnotationElement([ textEntity ], attributes)];
    }
}
