/*
 * Finds where a member's axis meets a stored curve, reported as parameters on the whole axis. Each
 * axis segment is intersected with the curve, and every hit it returns is read. An overlap
 * contributes its start and end points, and a point hit contributes its single point. A null
 * member gives an empty list and false. The JsonDerivedType attribute registers the full type name
 * as its discriminator.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using System.Linq;
using System.Collections.Generic;

namespace RenraNex.Members.DetailGenerators.Intersectors;

[Serializable, JsonDerivedType(typeof(CurveMemberIntersector), "RenraNex.Members.DetailGenerators.Intersectors.CurveMemberIntersector")]
public class CurveMemberIntersector : IMemberIntersector
{
    public STUDIO.Core.Geometry.Curve Curve { get; set; }

    public CurveMemberIntersector(STUDIO.Core.Geometry.Curve curve) => Curve = curve;

    public bool TryGetIntersection(Member member, double tolerance, out List<double> intersections)
    {
        intersections = new List<double>();
        if (member == null) return false;

        foreach (var segment in member.Axis.Segments)
        {
            if (CurveCurve.Intersect(segment.Axis, Curve, tolerance, out var hits))
            {
                foreach (var hit in hits)
                {
                    // Only the A part of each hit is read to get the points.
                    var pts = hit.A switch
                    {
                        Curve3dHit.OverlapHit h => new List<Point3d> { h.Start, h.End },
                        Curve3dHit.PointHit h => new List<Point3d> { h.Point },
                        _ => new List<Point3d>()
                    };

                    // Each point is mapped onto the member's full axis, so parameters from
                    // different segments are comparable.
                    var xs = pts.Select(member.Axis.ParameterAtPoint);
                    intersections.AddRange(xs);
                }
            }
        }

        return intersections.Count > 0;
    }
}
