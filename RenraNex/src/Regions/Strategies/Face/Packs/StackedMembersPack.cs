/*
 * Stacks two or more members across a face: the first on the start side, the last on the twins of
 * the far side, and any in between on lines offset inward from the start side. Height is the sum
 * of every member height and gap except the last, which equals GetOffsetAtIndex for the last
 * member. Execute places all members, then lets Pack.Execute tag the face.
 */
using STUDIO.Core.Evaluation;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Conditions.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Packs
{
    [Serializable]
    [JsonDerivedType(typeof(StackedMembersPack), "RenraNex.Regions.Strategies.Face.Packs.StackedMembersPack")]
    public class StackedMembersPack : Pack
    {
        public List<MemberBuilder> MemberBuilders { get; set; }

        public double GapBetweenMembers { get; set; }

        [JsonConstructor]
        public StackedMembersPack()
        {
        }

        public StackedMembersPack(List<MemberBuilder> memberBuilders, double gapBetweenMembers)
            : base()
        {
            // At least two builders are needed, one for each side.
            if (memberBuilders == null || memberBuilders.Count < 2)
                throw new ArgumentException(null, nameof(memberBuilders));

            MemberBuilders = memberBuilders;
            GapBetweenMembers = gapBetweenMembers;

            // For heights 1.5, 1.5 and 1.5 with a gap of 0.25, only the first two count: 1.75 +
            // 1.75 = 3.5.
            var height = 0.0;
            for(int i=0; i<MemberBuilders.Count-1;i++)
            {
                var builder = memberBuilders[i];
                // Member types are read from the active project, which must already hold them.
                var memberType = RenraNexProject.ActiveProject.MemberTypes[builder.MemberTypeId];

                height += memberType.Height + GapBetweenMembers;
            }

            Height = height;
        }

        public override void Execute(PackFace packFace, Region region)
        {
            for (int i = 0; i < MemberBuilders.Count; i++)
            {
                var builder = MemberBuilders[i];

                if (i == 0)
                {
                    AddMemberOnEdges(GetContinuousColinearHalfedges(packFace.StartSide), builder, region);
                }
                else if (i == MemberBuilders.Count - 1)
                {
                    var farSideHalfedges = GetContinuousColinearHalfedges(packFace.FarSide);
                    foreach (var h in farSideHalfedges)
                    {
                        // The far side halfedges themselves are inhibited, and the member goes on
                        // their twins, listed in reverse order.
                        region.InhibitComponent(h);
                    }
                    AddMemberOnEdges(farSideHalfedges.Select(e => e.Twin).Reverse(), builder, region);
                }
                else
                {
                    // A ray from the start side's midpoint, running along its direction, is
                    // shifted by the stacked offset and clipped to the region extents. No member
                    // is added when the ray yields no line.
                    var offsetRay = new Ray2d(packFace.StartSide.ToLine2d().PointAtParameter(0.5), packFace.StartSide.ToVector());

                    var offsetAtI = GetOffsetAtIndex(i);
                    var offsetLine = new RayPlanarSubdivisionIntersection(offsetRay.Duplicate().Offset(-offsetAtI), region.Extents)
                        .GetIntersectionLine(new SpanOrigin());

                    if (offsetLine != null)
                    {
                        var member = RegionHelpers.BuildMemberOnLine2d(builder, offsetLine, region.Plane);
                        region.AddMemberOnFace(packFace.Face, member);
                    }
                }
            }

            base.Execute(packFace, region);
        }

        /// <summary>
        /// Sums height plus gap for every builder before the index. For index 1 in the example
        /// above this gives 1.75.
        /// </summary>
        private double GetOffsetAtIndex(int index)
        {
            double previousOffset = 0;
            for(int i=0; i<index;i++)
            {
                var builder = MemberBuilders[i];
                var memberType = RenraNexProject.ActiveProject.MemberTypes[builder.MemberTypeId];

                previousOffset += memberType.Height + GapBetweenMembers;
            }
            return previousOffset;
        }

        private static void AddMemberOnEdges(IEnumerable<IHalfEdge<Point2d, Line2d>> edges, MemberBuilder memberBuilder, Region region)
        {
            var line = Line2d.CreateBooleanUnion(edges.Select(e => e.ToLine2d())).First();
            var member = RegionHelpers.BuildMemberOnLine2d(memberBuilder, line, region.Plane);

            foreach (var h in edges)
            {
                region.AddMemberOnHalfedge(h, member);
            }
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            // Only Height and the gap are scaled here; member heights come from their types.
            GapBetweenMembers *= factor;
        }
    }
}
