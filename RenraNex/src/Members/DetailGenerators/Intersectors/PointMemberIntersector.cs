/*
 * Tests each axis segment's distance to a stored point. Each segment within tolerance adds the
 * parameter at that point on the whole axis.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using System.Collections.Generic;

namespace RenraNex.Members.DetailGenerators.Intersectors;

[Serializable, JsonDerivedType(typeof(PointMemberIntersector), "RenraNex.Members.DetailGenerators.Intersectors.PointMemberIntersector")]
public class PointMemberIntersector(Point3d point) : IMemberIntersector
{
    public Point3d Point { get; set; } = point;

    public bool TryGetIntersection(Member member, double tolerance, out List<double> intersections)
    {
        intersections = new List<double>();
        if (member == null) return false;

        // A point near the joint of two segments passes for both segments, so the same parameter
        // is added twice.
        foreach (var segment in member.Axis.Segments)
            if (segment.Axis.DistanceTo(Point) <= tolerance)
                intersections.Add(member.Axis.ParameterAtPoint(Point));

        return intersections.Count > 0;
    }
}
