/*
 * Finds where a member's axis meets a stored plane, reported as parameters on the whole axis. Each
 * segment is passed to CurvePlane.Intersect with the same tolerance in both tolerance positions.
 * Every returned hit is matched directly, unlike the curve intersector. Overlaps add their start
 * and end points, and point hits add one point. A null member gives an empty list and false.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using System.Linq;
using System.Collections.Generic;

namespace RenraNex.Members.DetailGenerators.Intersectors;

[Serializable, JsonDerivedType(typeof(PlaneMemberIntersector), "RenraNex.Members.DetailGenerators.Intersectors.PlaneMemberIntersector")]
public class PlaneMemberIntersector : IMemberIntersector
{
    public STUDIO.Core.Geometry.Plane Plane { get; set; }

    public PlaneMemberIntersector(STUDIO.Core.Geometry.Plane plane) => Plane = plane;

    public bool TryGetIntersection(Member member, double tolerance, out List<double> intersections)
    {
        intersections = new List<double>();
        if (member == null) return false;

        foreach (var segment in member.Axis.Segments)
        {
            if (CurvePlane.Intersect(segment.Axis, Plane, tolerance, tolerance, out var hits))
            {
                foreach (var hit in hits)
                {
                    // A hit that is neither an overlap nor a point adds nothing.
                    var pts = hit switch
                    {
                        Curve3dHit.OverlapHit h => new List<Point3d> { h.Start, h.End },
                        Curve3dHit.PointHit h => new List<Point3d> { h.Point },
                        _ => new List<Point3d>()
                    };

                    // The points are converted to parameters on the member's full axis, not on the
                    // segment.
                    var xs = pts.Select(member.Axis.ParameterAtPoint);
                    intersections.AddRange(xs);
                }
            }
        }

        return intersections.Count > 0;
    }
}
