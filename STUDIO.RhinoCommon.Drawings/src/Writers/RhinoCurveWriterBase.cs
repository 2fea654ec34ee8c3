using STUDIO.Core.Drawings.Render;
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using Rhino.DocObjects;
using STUDIO.RhinoCommon.Extensions;
using STUDIO.Core.DataStructures.Attributes;

namespace STUDIO.RhinoCommon.Drawings.Writers;

/// <summary>
/// Focused, concise writer for curves that may contain hatch patterns
/// </summary>
public abstract class RhinoCurveWriterBase<T> : RhinoElementWriter<T>
{
    /// <summary>
    /// Convert Core geometry to Rhino curves (override per curve type)
    /// </summary>
    protected abstract IEnumerable<Curve> BuildCurves(T geometry);

    /// <summary>
    /// Compose final element, applying hatching if necessary
    /// </summary>
    protected IRhinoDrawingElement Compose(Curve curve, RhinoDrawingAttributes attributes)
    {
        // No hatching requested
        if (string.IsNullOrWhiteSpace(attributes.HatchPattern))
            return new CurveElement([curve], attributes);

        HatchPattern? pattern = attributes.GetHatchPattern();
        if (pattern is null) 
            return new CurveElement([curve], attributes);

        double rotation = attributes.HatchRotation ?? 0.0;
        double scale    = attributes.HatchScale   ?? 1.0;

        // Create hatch bounded by the curve (no holes) using static Create method
        var hatch = Hatch.Create(Plane.WorldXY, curve, [], pattern.Index, rotation, scale);
        if (hatch is null) 
            return new CurveElement([curve], attributes);

        // The hatch, the outline and the composite each get their own attribute copy, so later
        // edits to one do not leak to the others.
        var hatchAttrs = attributes.Duplicate();
        var lineAttrs  = attributes.Duplicate();

        // Hatch + boundary curve
        return new CompositeElement([
            new HatchElement([hatch], hatchAttrs),
            new CurveElement([curve], lineAttrs)
        ], attributes.Duplicate());
    }

    /// <summary>
    /// The result is lazy, so Compose runs again each time the sequence is enumerated.
    /// </summary>
    public override IEnumerable<IRhinoDrawingElement> Convert(T geometry, RhinoDrawingAttributes attributes)
        => BuildCurves(geometry).Select(c => Compose(c, attributes));
}
