using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Base type for all drawing elements.
/// </summary>
public interface IRhinoDrawingElement
{
    /// <summary>
    /// Adds the geometry to the active document. A layer index in att can override the element's
    /// own layer.
    /// </summary>
    void Bake(ObjectAttributes att);
    void Display(DisplayPipeline pipeline);
        
    /// <summary>
    /// Returns the bounding box of the geometry as measured in the given plane.
    /// </summary>
    BoundingBox GetBoundingBox(Plane plane);
    void Transform(Transform transform);
        
    /// <summary>
    /// Create a deep copy of this element (including geometry).
    /// </summary>
    IRhinoDrawingElement Duplicate();
}
