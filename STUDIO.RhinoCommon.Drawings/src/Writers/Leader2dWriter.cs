/*
 * Breaks a leader into plain elements that all share the same attributes: its text as an
 * annotation, each pointer as a polyline, and the text bounds as a rectangular polyline frame.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class Leader2dWriter : RhinoElementWriter<Leader2d>
{
    public override IEnumerable<IRhinoDrawingElement> Convert(Leader2d geometry, RhinoDrawingAttributes attributes)
    {
        List<IRhinoDrawingElement> elements = new List<IRhinoDrawingElement>();
        var txtWriter = new Text2dWriter();
        var plineWriter = new Polyline2dWriter();
        elements.AddRange(txtWriter.Convert(geometry.Text, attributes));
        foreach (var p in geometry.BuildPointers())
            elements.AddRange(plineWriter.Convert(p, attributes));
        // The frame goes through the polyline writer like the pointers, so if the attributes name
        // a hatch pattern, both the pointers and the frame get hatched.
        var txtBounds = geometry.Text.GetTextBounds().ToPolyline2d();
        elements.AddRange(plineWriter.Convert(txtBounds, attributes));
        return elements;
    }
}
