/*
 * Finds where a member's axis meets a box. Each axis segment is tested against the box. An overlap
 * adds its start and end, and a point hit adds one point. Every point is converted to a parameter
 * on the whole axis. Returns whether any parameter was found. A null member gives an empty list
 * and false.
 */
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Members.DetailGenerators.Intersectors;

public class BoxMemberIntersector : IMemberIntersector
{
    public Box Box { get; set; }

    public BoxMemberIntersector(Box box) => Box = box;
    
    public bool TryGetIntersection(Member member, double tolerance, out List<double> intersections)
    {
        intersections = new List<double>();
        if (member == null) return false;
        
        foreach (var segment in member.Axis.Segments)
        {
            if (CurveBox.IntersectSegment(segment.Axis, Box, tolerance, out var hit))
            {
                var pts = hit switch
                {
                    Curve3dHit.OverlapHit h => new List<Point3d> { h.Start, h.End },
                    Curve3dHit.PointHit h => new List<Point3d> { h.Point },
                    _ => new List<Point3d>()
                };

                // Parameters are taken on the member's full axis, not the segment, so results from
                // different segments share one scale.
                var xs = pts.Select(member.Axis.ParameterAtPoint); 
                intersections.AddRange(xs);
            }
        }
        
        return intersections.Count > 0;
    }
}
