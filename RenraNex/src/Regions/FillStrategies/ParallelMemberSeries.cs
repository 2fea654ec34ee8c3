/*
 * Fills a region with a series of parallel members. Execute registers the member type and asks a
 * ParallelRayGenerator for rays along Direction, spaced by Spacing. Each ray is clipped against
 * every non-void face of a copy of the region's extents, and each clipped segment becomes a 3D
 * member on the region plane. Spacing, FirstOffset, MinLastClearance and Origin are lengths that
 * Scale multiplies together.
 */
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(ParallelMemberSeries), "RenraNex.Regions.FillStrategies.ParallelMemberSeries")]
    public class ParallelMemberSeries : RegionStrategy
    {
        /// <summary>
        /// Passed straight to the ray generator, as is MinLastClearance, which becomes its
        /// FarSideMinimumClearance.
        /// </summary>
        public bool AlignLeft { get; set; } = true;
        public double Spacing { get; set; }
        public Vector2d Direction { get; set; }
        /// <summary>
        /// Optional 3D point; when null the generator keeps its own origin.
        /// </summary>
        public Triple Origin { get; set; }
        /// <summary>
        /// Used only when greater than zero; zero or a negative value leaves the generator's
        /// default first offset.
        /// </summary>
        public double FirstOffset { get; set; }
        public double MinLastClearance { get; set; }
        public Guid MemberTypeId { get; set; }
        public int Priority { get; set; } = 10;
        /// <summary>
        /// Members are named by this prefix plus a zero-based index over all clipped segments, e.g.
        /// Member0, Member1.
        /// </summary>
        public string MemberNamePrefix { get; set; } = "Member";

        [JsonConstructor]
        public ParallelMemberSeries()
        {
        }

        public ParallelMemberSeries(Guid memberTypeId, double spacing, Vector2d direction)
        {
            Name = "ParallelMemberSeries";
            MemberTypeId = memberTypeId;
            Spacing = spacing;
            Direction = direction;
        }

        public ParallelMemberSeries(Guid memberTypeId, double spacing, Vector2d direction, Triple origin)
            : this(memberTypeId, spacing, direction)
        {
            Origin = origin;
        }

        public override void Execute(Region region)
        {
            AddMemberTypeToActiveProject(MemberTypeId);

            List<Ray2d> rays = GetRays(region);

            // Intersect rays with region
            PSub psub = region.Extents.Duplicate();

            List<Line2d> intersectionLines = GetIntersectionLines(psub, rays);

            // build set of lines (possibly too coarse)

            List<Member> members = CreateMembers(region, intersectionLines);
            region.Members.AddRange(members);
        }

        private List<Line2d> GetIntersectionLines(PSub psub, IEnumerable<Ray2d> rays)
        {
            var allLines = new List<Line2d>();

            // Every non-void face adds the segments the ray has inside it, so one ray can yield no
            // line, one line or several.
            foreach (Ray2d ray in rays)
            {
                // intersect a ray with the region - get a bunch of lines that are in the region
                var rayIntersection = new RayPSubIntersection(ray, psub);

                // Get Axes lines that are inside the polygon
                foreach (IFace<Point2d, Line2d> face in psub.Faces.Where(f => !f.IsVoid))
                    allLines.AddRange(rayIntersection.GetIntersectionLinesInFace(face.Id));
            }

            return allLines;
        }

        private List<Ray2d> GetRays(Region region)
        {
            var gen = new ParallelRayGenerator(Direction, Spacing)
            {
                AlignLeft = AlignLeft,
                FarSideMinimumClearance = MinLastClearance
            };
            if (FirstOffset > 0)
                gen.FirstOffset = FirstOffset;

            if (Origin is not null)
            {
                // The origin is expressed in the plane's local frame, and only its X and Y are
                // kept as the 2D origin.
                Triple p = region.Plane.GetRelativeCoordinatesOf(Origin);
                gen.Origin = new Point2d(p.X, p.Y);
            }

            return gen.CreateRays(region);
        }

        private List<Member> CreateMembers(Region region, IEnumerable<Line2d> axes)
        {
            var members = new List<Member>();

            for (var i = 0; i < axes.Count(); i++)
            {
                // To3d lifts the 2D segment back onto the region plane to form the member axis.
                Line? axis = axes.ElementAt(i).To3d(region.Plane);

                var member = new Member(axis, MemberNamePrefix + i)
				{
                    Normal = axis.Direction.Cross(region.Plane.Z),
                    MemberTypeId = MemberTypeId,
                    Priority = Priority
                };
                members.Add(member);
            }

            return members;
        }

        public override void Scale(double factor)
        {
            // For example, a factor of 2 turns a Spacing of 400 into 800.
            Spacing *= factor;
            FirstOffset *= factor;
            MinLastClearance *= factor;
            Origin?.Transform(Transform.CreateScale(factor));
        }
    }
}
