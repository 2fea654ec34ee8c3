/*
 * Picks the end planes for HSS member segments from the member's miter operations. The start plane
 * comes from the miter nearest the segment start among those before the domain midpoint. The end
 * plane comes from the miter nearest the segment end among those after the midpoint. If no miter
 * qualifies, the base visualizer's plane is used.
 */
using Rhino.Geometry;
using RenraNex.Members;
using RenraNex.Systems.HSS.Features;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Rhino.Core.Visualization;

public class HssVisualizer : RhinoMemberTypeVisualizer
{
    protected override Plane GetStartPlane(Member member, MemberSegment segment)
    {
        // Only miters strictly before the midpoint count, and the lowest Location wins. A miter
        // exactly at the midpoint serves neither end.
        var miter = GetSegmentMiters(member, segment)
            .Where(m => m.Location < segment.Domain.RemapParameterToValue(0.5))
            .OrderBy(m => m.Location)
            .FirstOrDefault();

        if (miter is not null)
            return miter.Plane.ToRhinoPlane();

        return base.GetStartPlane(member, segment);
    }

    protected override Plane GetEndPlane(Member member, MemberSegment segment)
    {
        var miter = GetSegmentMiters(member, segment)
            .Where(m => m.Location > segment.Domain.RemapParameterToValue(0.5))
            .OrderByDescending(m => m.Location)
            .FirstOrDefault();

        if (miter is not null)
            return miter.Plane.ToRhinoPlane();

        return base.GetEndPlane(member, segment);
    }

    private IEnumerable<Miter> GetSegmentMiters(Member member, MemberSegment segment)
    {
        // Keeps miters inside the segment domain or on its boundary, within a fixed 1e-3
        // tolerance.
        return member.Operations
            .OfType<Miter>()
            .Where(m => segment.Domain.Contains(m.Location, 1e-3) != STUDIO.Core.Geometry.Enums.Containment.Outside);
    }
}
