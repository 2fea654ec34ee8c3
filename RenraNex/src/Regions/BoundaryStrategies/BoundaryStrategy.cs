/*
 * Turns the boundary of a region's extents into members along its half-edges. A subclass calls
 * CreateMembers from its own Execute and supplies GetMemberTypeId, which picks the type for each
 * segment. CreateMembers gets half-edges from GetMemberHalfEdges and gives each member a normal
 * and a priority. It then drops members whose axis overlaps one the region already has, merges
 * colinear ones and appends the rest to region.Members. GetNonOverlappingMembers and
 * GetOneHalfEdgePerEdge are static so EdgesStrategy can reuse them.
 */
using RenraNex.Members;
using RenraNex.Members.Processors;
using RenraNex.Projects;
using RenraNex.Utility.NameGenerators;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.BoundaryStrategies
{
    public abstract class BoundaryStrategy : RegionStrategy
    {
        /// <summary>
        /// When true, only one half-edge of each twin pair gets a member; otherwise every half-edge
        /// that bounds a non-void face does.
        /// </summary>
        public bool OnlyOneMemberPerEdge { get; set; } = false;

        protected void CreateMembers(Region region)
        {
            var members = new List<Member>();

            var nameGenerator = new NumericalNameGenerator()
            {
                Prefix = "B"
            };

            // Despite the name, this is the largest absolute vertical component of any unit edge
            // direction in the extents, and an empty edge set makes Max throw. It is the baseline
            // for the priorities below.
            var minDistanceToHorizontalAxis = region.Extents.HalfEdges
                .Select(e => Math.Abs(e.ToVector().Normalized() * new Vector2d(0, 1)))
                .Max();

            foreach (var boundarySegment in GetMemberHalfEdges(region.Extents))
            {
                var line = boundarySegment.ToLine2d();
                var memberNormal = line.Direction
                    .GetNormal()
                    .ToTriple(region.Plane)
                    .Normalized()
                    .Reverse();

                var member = new Member(line.To3d(region.Plane), nameGenerator.Next())
                {
                    Normal = memberNormal,
                    MemberTypeId = GetMemberTypeId(line),
                };

                // Priority is ten times how far this edge's vertical component falls below that
                // maximum, rounded, so it is zero or negative. If the region has a vertical edge,
                // a horizontal edge gets -10, a vertical one 0 and a 45° edge round(-2.93) = -3.
                var distanceToHorizontalAxis = Math.Abs(line.Direction.Normalized() * new Vector2d(0, 1));
                var priorityFactor = 10;
                member.Priority = (int)Math.Round(priorityFactor * (distanceToHorizontalAxis - minDistanceToHorizontalAxis));

                members.Add(member);
            }

            // Overlap is checked only against the region's existing members, before merging; new
            // members are not compared with each other.
            members = GetNonOverlappingMembers(members, region);
            members = new MergeColinearMembers_MProcessor(members).Execute();

            region.Members.AddRange(members);
        }

        internal static List<Member> GetNonOverlappingMembers(List<Member> members, Region region)
        {
            var existingMembers = region.GetAllMembers();
            var result = new List<Member>();

            var tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

            foreach (var member in members)
            {
                var overlaps = false;

                foreach (var existingMember in existingMembers)
                {
                    if (DoOverlap(member, existingMember))
                    {
                        overlaps = true;
                        break;
                    }
                }

                if (overlaps == false)
                {
                    result.Add(member);
                }
            }

            return result;
        }

        /// <summary>
        /// Two members overlap only when their analytical axes are colinear and their boolean
        /// intersection is non-null; parallel but offset axes never count.
        /// </summary>
        private static bool DoOverlap(Member member1, Member member2)
        {
            var line1 = new Line(member1.AnalyticalAxis.Start, member1.AnalyticalAxis.End);
            var line2 = new Line(member2.AnalyticalAxis.Start, member2.AnalyticalAxis.End);

            if (line1.IsColinearWith(line2) == false)
            {
                return false;
            }

            var intersect = Line.CreateBooleanIntersection(new[] { line1, line2 });

            if (intersect == null) { return false; }

            return true;
        }

        protected List<IHalfEdge<Point2d, Line2d>> GetMemberHalfEdges(PSub psub)
        {
            if (OnlyOneMemberPerEdge) 
            { 
                return GetOneHalfEdgePerEdge(psub);
            } 

            var boundaryEdges = new List<IHalfEdge<Point2d, Line2d>>();

            boundaryEdges.AddRange(psub.HalfEdges.Where(he => he.IncidentFace.IsVoid == false));

            return boundaryEdges;
        }

        /// <summary>
        /// Sorts with BoundaryHalfEdgeComparer in descending order and keeps the first half-edge
        /// met from each twin pair, marking both ids as covered, so the comparer decides which side
        /// of an edge wins. Half-edges of void faces are not filtered out here.
        /// </summary>
        internal static List<IHalfEdge<Point2d, Line2d>> GetOneHalfEdgePerEdge(PSub psub)
        {
            var boundaryEdges = new List<IHalfEdge<Point2d, Line2d>>();
            var coveredHalfEdges = new HashSet<Guid>();
            var halfEdges = psub.HalfEdges.OrderByDescending(x => x, new BoundaryHalfEdgeComparer());

            foreach (var halfEdge in halfEdges)
            {
                if (!coveredHalfEdges.Contains(halfEdge.Id))
                {
                    boundaryEdges.Add(halfEdge);
                    coveredHalfEdges.Add(halfEdge.Id);
                    coveredHalfEdges.Add(halfEdge.Twin.Id);
                }
            }

            return boundaryEdges;
        }

        protected abstract Guid GetMemberTypeId(Line2d segment);
    }
}
