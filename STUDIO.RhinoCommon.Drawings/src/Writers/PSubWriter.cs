/*
 * Turns each non-void face of a planar subdivision into a Rhino hatch on world XY. The face's
 * outer ring becomes the boundary and its inner rings become holes. All the hatches go into one
 * hatch element.
 */
using STUDIO.Core.Geometry.Vector;
using STUDIO.RhinoCommon.Drawings.DrawingElements;
using Rhino.Geometry;
using Rhino.DocObjects;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.RhinoCommon.Extensions;
using Point = STUDIO.Core.Geometry.Vector.Point;

namespace STUDIO.RhinoCommon.Drawings.Writers;

public class PSubWriter : RhinoElementWriter<PSub>
{
    public override IEnumerable<IRhinoDrawingElement> Convert(PSub geometry, RhinoDrawingAttributes attributes)
    {
        // Build Rhino Hatch objects *outside* any display pipeline context.
        var hatches = geometry.Faces
                              .Where(f => !f.IsVoid)
                              .Select(f => CreateHatchFromFace(f, attributes))
                              .OfType<Hatch>()
                              .ToList();

        // Faces that could not be hatched are dropped by OfType, so the element can hold no
        // hatches at all.
        return [new HatchElement(hatches, attributes.Duplicate())];
    }

    private Hatch? CreateHatchFromFace(Face2d face, RhinoDrawingAttributes attributes)
    {
        Plane plane = Plane.WorldXY;

        // Tails are removed so that only the closed cycle bounds the hatch; a null at any step
        // skips the face.
        PolylineCurve? boundary = face.OuterRing?.GetCycleWithoutTails().ToRhinoPolyline(plane)?.ToPolylineCurve();
        if (boundary is null) return null;

        // inner rings
        var innerLoops = face.InnerRings.Select(r =>
            r.GetCycleWithoutTails().ToRhinoPolyline(plane)?.ToPolylineCurve())
            .OfType<Curve>()
            .ToArray();

        HatchPattern? pattern = attributes.GetHatchPattern();
        // Without a resolvable pattern, no face is hatched; the curve writer instead falls back to
        // an outline.
        if (pattern is null) return null;

        double rotation = attributes.HatchRotation ?? 0.0;
        double scale    = attributes.HatchScale ?? 1.0;

        return Hatch.Create(plane, boundary, innerLoops, pattern.Index, rotation, scale);
    }
}
