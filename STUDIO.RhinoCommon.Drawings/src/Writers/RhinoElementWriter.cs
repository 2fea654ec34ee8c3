using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Drawings.Render;
using STUDIO.RhinoCommon.Drawings.DrawingElements;

namespace STUDIO.RhinoCommon.Drawings.Writers;

/// <summary>
/// Base for every writer. A subclass supplies Convert, and Write adds the result to the target
/// drawing.
/// </summary>
public abstract class RhinoElementWriter<TGeo> 
    : IElementWriter<TGeo, RhinoDrawing, RhinoDrawingAttributes>
{
    /// <summary>
    /// Convert Core geometry into one or more Rhino drawing elements.
    /// Derived classes override to provide type‑specific conversion.
    /// </summary>
    public abstract IEnumerable<IRhinoDrawingElement> Convert(TGeo geometry, RhinoDrawingAttributes attributes);

    public void Write(TGeo geometry, RhinoDrawingAttributes nativeStyle, AttributeCollection attributes, RhinoDrawing target)
    {
        // Only nativeStyle drives the conversion. The attribute collection is not read here.
        var elements = Convert(geometry, nativeStyle);
        target.AddElements(elements);
    }
}
