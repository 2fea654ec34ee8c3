using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// A composite drawing element that groups multiple drawing elements into a single element.
/// This allows for more complex drawing entities like a filled hatch with an outline.
/// </summary>
public sealed class CompositeElement : IRhinoDrawingElement
{
    // Read‑only list – must be set at construction time.
    private readonly IRhinoDrawingElement[] _children;

    /// <summary>
    /// The attributes of the composite element.
    /// </summary>
    public RhinoDrawingAttributes Attributes { get; }

    public CompositeElement(IEnumerable<IRhinoDrawingElement> elements, RhinoDrawingAttributes attributes)
    {
        // The children are copied into an array, so later changes to the source sequence do not
        // affect this element.
        _children = elements.ToArray();
        Attributes = attributes;
    }

    /// <summary>
    /// Display each child element in sequence.
    /// </summary>
    /// <param name="pipeline">The display pipeline to render the children to.</param>
    public void Display(DisplayPipeline pipeline)
    {
        foreach (var child in _children)
            child.Display(pipeline);
    }

    /// <summary>
    /// Bake each child element in sequence.
    /// </summary>
    /// <param name="att">Object attributes applied when baking the children.</param>
    public void Bake(ObjectAttributes? att)
    {
        foreach (var child in _children)
            child.Bake(att);
    }

    /// <summary>
    /// Apply a transform to all children.
    /// </summary>
    /// <param name="transform">The transform to apply.</param>
    public void Transform(Transform transform)
    {
        foreach (var child in _children)
            child.Transform(transform);
    }

    /// <summary>
    /// Return the union of all child bounding boxes projected on the plane.
    /// </summary>
    /// <param name="plane">The plane to project the bounding boxes onto.</param>
    public BoundingBox GetBoundingBox(Plane plane)
    {
        // With no children, the result stays BoundingBox.Empty, which is an invalid box.
        var bb = BoundingBox.Empty;
        foreach (var child in _children)
            bb.Union(child.GetBoundingBox(plane));
        return bb;
    }

    /// <summary>
    /// Create a deep copy of this composite element, duplicating all child elements.
    /// </summary>
    public IRhinoDrawingElement Duplicate()
        => new CompositeElement(_children.Select(c => c.Duplicate()), Attributes.Duplicate());
}
