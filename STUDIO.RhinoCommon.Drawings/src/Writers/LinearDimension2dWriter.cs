/*
 * Turns a 2D linear dimension into a Rhino LinearDimension annotation. A frame is built at the
 * dimension-line point along the dimension direction. All three defining points are then expressed
 * in that frame's local coordinates, and the dimension is placed on the matching Rhino plane.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.Core.Drawings.Objects;
using STUDIO.RhinoCommon.Extensions;
using Point2d = Rhino.Geometry.Point2d;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class LinearDimension2dWriter : RhinoElementWriter<LinearDimension2d>
{
    public override IEnumerable<IRhinoDrawingElement> Convert(LinearDimension2d geometry, RhinoDrawingAttributes attributes)
    {
        // -------------------------------------------------------
        // 1.  Build a Rhino Plane whose ZAxis is the world Z so the
        //     dimension lines up with the 2‑D drawing plane (Z = 0).
        // -------------------------------------------------------
        Core.Geometry.Vector2d direction = geometry.Direction.Normalized();

        // The frame uses the normalized direction, for example (3,4) becomes (0.6,0.8), so the
        // frame's axes stay unit length.
        Frame2d frame = new Frame2d(geometry.DimLinePoint, direction);
        Rhino.Geometry.Plane plane = frame.ToPlane3d(Core.Geometry.Plane.XY).ToRhinoPlane();

        // -------------------------------------------------------
        // 2.  Transform the three points into dimension (Rhino) coords.
        // -------------------------------------------------------
        Transform2d worldToFrame = Core.Geometry.Transform2d.CreateWorldToFrame(frame);
        // The points are duplicated before transforming so that the source dimension's points stay
        // in world coordinates.
        Core.Geometry.Point2d a = geometry.PointA.Duplicate();
        a.Transform(worldToFrame);
        Core.Geometry.Point2d b = geometry.PointB.Duplicate();
        b.Transform(worldToFrame);
        Core.Geometry.Point2d dlp = geometry.DimLinePoint.Duplicate();
        dlp.Transform(worldToFrame);

        // -------------------------------------------------------
        // 3.  Construct a Rhino LinearDimension.
        // -------------------------------------------------------
        var dim = new LinearDimension(
            plane,
            new Point2d(a.X, a.Y),
            new Point2d(b.X, b.Y),
            new Point2d(dlp.X, dlp.Y)
        );

        // The style id is set here for display; the base element's Bake sets it again after adding
        // the dimension to the document.
        dim.DimensionStyleId = attributes.GetDimensionStyle().Id;

        // As an annotation element, it draws in the fill colour and bakes with the text role.
        return [ new AnnotationElement([ dim ], attributes) ];
    }
}
