/*
 * Flags pairs of members that overlap in the plane of a planar assembly without a connection
 * linking them. The assembly itself is checked if it is planar, or each planar sub-assembly if it
 * is a structure; anything else yields a passing result. Each member gets a rectangle in the
 * assembly plane, every unordered pair is compared once, and each offending pair adds a message
 * line and one location near where their axes meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Structures;

namespace RenraNex.Utility.QC.Assembly
{
    public class MembersInAssemblyIntersectWithoutConnecting : AssemblyCheck
    {
        public override string Name => "Intersect Without Connecting";

        public ICondition<Member> Condition { get; set; }

        public override HealthCheckResult Check(IAssembly assembly)
        {
            HealthCheckResult result = new HealthCheckResult() { Passed = true };

            List<IPlanarAssembly> planars;

            if (assembly is IPlanarAssembly planarAssembly)
            {
                planars = new List<IPlanarAssembly>(1) { planarAssembly };
            }
            else if (assembly is Structure structure)
            {
                planars = structure.Assemblies.OfType<IPlanarAssembly>().ToList();
            }
            else
            {
                planars = new List<IPlanarAssembly>();
            }

            foreach (var pa in planars)
            {
                // A null Condition means every member is checked.
                var memberList = Condition == null ? pa.GetMembers() : pa.GetMembers().Where(Condition.Check).ToList();

                // ToDictionary throws if two listed members share an Id, so Ids must be unique
                // within each assembly.
                var rectangles = memberList.ToDictionary(m => m.Id, m => GetMemberRectangle(m, pa)); // make a quick lookup of the members and their rectangle geometries

                for (int i = 0; i < memberList.Count; i++)
                {
                    for (int j = i + 1; j < memberList.Count; j++)
                    {
                        // Only the earlier member's connections are searched for the later
                        // member's Id; rectangles count as overlapping within a fixed tolerance of
                        // 0.01.
                        if (!DoConnect(memberList[i], memberList[j]) && rectangles[memberList[i].Id].Overlaps(rectangles[memberList[j].Id], 0.01))
                        {
                            result.Passed = false;
                            result.Message += $"Members {memberList[i].Name} and {memberList[j].Name} intersect without connecting.\n";

                            result.Locations.Add(GetErrorLocation(memberList[i], memberList[j]));
                        }
                    }
                }
            }

            return result;
        }

        private bool DoConnect(Member x, Member y) => x.Connections.Any(c => c.MemberIds.Contains(y.Id));


        /// <summary>
        /// Gets the rectangle a member covers in the plane of its assembly, aligned with the member's direction.
        /// </summary>
        private Rectangle GetMemberRectangle(Member member, IPlanarAssembly assembly)
        {
            // Aligning the plane's X axis with the direction at the axis start makes the rectangle
            // follow the member rather than the plane's own axes.
            Plane memberPlane = assembly.Plane.AlignXAxisWith(member.Axis.DirectionAtParameter(0));
            Box memberBoundingBox = member.GetBoundingBox(memberPlane);
            return new Rectangle(memberBoundingBox.X, memberBoundingBox.Y, memberPlane);
        }

        private Point3d GetErrorLocation(Member x, Member y)
        {
            // Closest points are taken from each axis toward the other, so a location exists even
            // when the axes do not meet.
            Point3d intX = x.Axis.Analytical.ClosestPointTo(y.Axis.Analytical);
            Point3d intY = y.Axis.Analytical.ClosestPointTo(x.Axis.Analytical);

            double paramX = x.Axis.ParameterAtPoint(intX);
            double paramY = y.Axis.ParameterAtPoint(intY);

            Vector3d dirX = x.Axis.DirectionAtParameter(paramX);
            Vector3d dirY = y.Axis.DirectionAtParameter(paramY);

            // Near-parallel axes have no well-defined closest pair, so the points are moved onto
            // the stretch where the two segments overlap, at parameter 0.35 along it.
            if (dirX.IsParallelTo(dirY, 0.1))
            {
                Line segmentX = x.Axis.GetSegmentAt(paramX).Axis;
                Line segmentY = y.Axis.GetSegmentAt(paramY).Axis;
                Line lineIntersection = Line.CreateBooleanIntersection(new[] { segmentX, segmentY });

                // Without an overlap, the closest points found above are kept.
                if (lineIntersection != null)
                {
                    Point3d pt = lineIntersection.PointAtParameter(0.35);
                    intX = segmentX.ClosestPointOnLine(pt);
                    intY = segmentY.ClosestPointOnLine(pt);
                }
            }

            // The reported location is the midpoint of the two points.
            return Point3d.Average(new[] { intX, intY });
        }
    }
}
