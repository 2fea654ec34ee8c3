// Compiled into STUDIO.RhinoCommon.Drawings, whose RhinoDrawingAttributes it takes; excluded
// from the STUDIO.RhinoCommon project.
using System.Drawing;
using Rhino.Display;
using STUDIO.RhinoCommon.Drawings;

namespace STUDIO.RhinoCommon
{
    public static class DrawingUtils
    {
        // A preview pen in the stroke colour (black when unset) with the attributes' line type; the
        // plot weight gives the width in pixels as ceil((weight + 0.01) * 10), e.g. 0.25 gives 3.
        public static DisplayPen MakePen(RhinoDrawingAttributes attributes, DisplayPipeline pipeline)
        {
            var color = attributes.StrokeColor ?? Color.Black;
            var pen = DisplayPen.FromLinetype(attributes.GetLineType(), color, 1.0);
            pen.Color = color;
            pen.Thickness = (float)Math.Ceiling(((attributes.PlotWeight ?? 0) + 0.01) * 10);
            return pen;
        }
    }
}
