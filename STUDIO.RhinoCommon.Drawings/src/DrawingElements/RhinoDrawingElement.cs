using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace STUDIO.RhinoCommon.Drawings.DrawingElements;

/// <summary>
/// Provides shared logics for all Rhino drawing elements.
/// </summary>
public abstract class RhinoDrawingElement<T> : IRhinoDrawingElement where T : GeometryBase
{
    /// <summary>
    /// Geometry is kept as the given sequence, so a lazy sequence is evaluated again by every loop
    /// below.
    /// </summary>
    public IEnumerable<T> Geometry { get; set; }
    public RhinoDrawingAttributes Attributes { get; set; }
    public abstract RenderRole RenderRole { get; }

    // Abstract factory method that also receives the attributes
    public abstract IRhinoDrawingElement Create(IEnumerable<T> geometry, RhinoDrawingAttributes attributes);

    public RhinoDrawingElement(IEnumerable<T> geometry, RhinoDrawingAttributes attributes) 
    {
        Geometry = geometry;
        Attributes = attributes;
    }

    public void Bake(ObjectAttributes? att)
    {
        // Baking always goes into the active document; with no active document, the loop below
        // fails on doc.
        var doc = RhinoDoc.ActiveDoc;
        foreach (var g in Geometry)
        {
            var objectAttributes = Attributes.ToObjectAttributes(RenderRole);

            // Layer index 0 or a null att keeps the layer from the element's own attributes.
            if (att is not null && att.LayerIndex > 0)
                objectAttributes.LayerIndex = att.LayerIndex;
                
            Guid addedId = doc.Objects.Add(g, objectAttributes);
            var rhinoObj = doc.Objects.FindId(addedId);

            if (rhinoObj is not null)
            {
                // Check for an associated dimension style
                var geom = rhinoObj.Geometry;
                // The dimension style is applied to the baked object's geometry after it has been
                // added, so it does not go through the ObjectAttributes passed to Add.
                if (geom is AnnotationBase annotation)
                {
                    var dimStyle = Attributes.GetDimensionStyle();
                    annotation.DimensionStyleId = dimStyle.Id;
                    rhinoObj.CommitChanges();
                }
            }
        }
    }

    public void Display(DisplayPipeline pipeline)
    {
        foreach (var g in Geometry)
            Draw(g, pipeline);
    }

    public BoundingBox GetBoundingBox(Plane plane)
    {
        var bb = BoundingBox.Empty;
        foreach (var g in Geometry)
            bb.Union(g.GetBoundingBox(plane));
        return bb;
    }

    /// <summary>
    /// Apply transformation to all geometry in the element.<br />
    /// WARNING: Can create bad geometry if used improperly!!!
    /// </summary>
    /// <param name="transform"></param>
    public void Transform(Transform transform)
    {
        // The geometry is changed in place, so run Duplicate first if the original must stay
        // unchanged.
        foreach (var g in Geometry)
            g.Transform(transform);
    }

    /// <summary>
    /// Creates a deep copy of this element (duplicates all geometry and attributes).
    /// </summary>
    public IRhinoDrawingElement Duplicate()
    {
        // The cast to T depends on the duplicate of each geometry keeping its type.
        var geometryCopy = Geometry.Select(g => (T)g.Duplicate()).ToList();
        var attributesCopy = Attributes.Duplicate();
        return Create(geometryCopy, attributesCopy);
    }
    
    /// <summary>
    /// Actual drawing logic implemented by concrete classes.
    /// </summary>
    public abstract void Draw(T item, DisplayPipeline pipeline);
}
