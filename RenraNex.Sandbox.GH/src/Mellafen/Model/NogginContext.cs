/*
 * Splits a staggered-noggin datum into bays and decides what each bay needs. Filtered structure
 * members are intersected with the datum, and the hit points are sorted along it. Gaps narrower
 * than the minimum width are merged into neighbouring bays. Each bay is then checked in a fixed
 * order: first for a parallel member already filling it (occupied), then for a keep-out overlap
 * (empty), and otherwise it becomes a variable bay with endpoints. The context keeps both the
 * sorted points and the bays, and bay endpoints are copied from that same point list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Conditions.Members;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;
using static STUDIO.Core.Geometry.Intersect.Results.Curve3dHit;

namespace RenraNex.Sandbox.GH.Mellafen.Model
{
    public class NogginContext
    {
        #region Private Constructor

        private NogginContext(List<Point3d> intersections, List<NogginBay> bays)
        {
            Intersections = intersections ?? throw new ArgumentNullException(nameof(intersections));
            Bays = bays ?? throw new ArgumentNullException(nameof(bays));
        }

        #endregion

        #region Properties

        public List<Point3d> Intersections { get; }

        public List<NogginBay> Bays { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Throws through the constructor only if a list were null, which cannot happen here. A
        /// datum crossing fewer than two members gives no segments and so no bays.
        /// </summary>
        public static NogginContext Create(Structure structure, StaggeredNogginSetup setup, double minBayWidth, ICondition<Member> memberFilter)
        {
            var datum = setup.Datum;

            var members = structure.Members.Where(memberFilter.Check).ToList();
            var intersections = new List<Point3d>();

            foreach (var member in members)
            {
                // Uses a fixed intersection tolerance of 0.01. Only point hits are kept, and any
                // other hit kind is ignored.
                if (CurveCurve.Intersect(GetMemberAxis(member), datum, 0.01, out List<Curve3dCurve3dHit> hits))
                {
                    foreach (var hit in hits)
                    {
                        if (hit.A is PointHit p) { intersections.Add(p.Point); }
                    }
                }
            }

            // Sorting by datum parameter puts the points in order along the datum. The segment
            // logic below depends on neighbours in this list being neighbours on the datum.
            intersections = intersections.OrderBy(p => datum.ParameterAtPoint(p)).ToList();

            // Flags each gap between consecutive points as wide enough to be a bay. Math.Max keeps
            // the range count at zero instead of -1 when there are no points.
            var bySegments = Enumerable.Range(0, Math.Max(0, intersections.Count - 1)).Select(i => SegmentIsBay(i, intersections, minBayWidth)).ToList();

            var bays = new List<NogginBay>();
            // Starts at -1 so the first real bay gets index 0. Narrow gaps never advance it.
            int bayIndex = -1;

            for (int i = 0; i < bySegments.Count; i++)
            {
                if (!bySegments[i]) { continue; }

                bayIndex++;

                int p = i;

                // Walks back over narrow gaps so the bay starts at the earlier point. Example:
                // gaps of 500, 50, 600 and 40 with a minimum of 100 give flags T,F,T,F. Bay 0
                // spans points 0 to 2, and bay 1 spans points 1 to 4, so a narrow gap is absorbed
                // by both bays beside it.
                while (p - 1 >= 0 && !bySegments[p - 1]) { p--; }

                int n = i;
                while (n + 1 < bySegments.Count && !bySegments[n + 1]) { n++; }
                // Turns the last segment index into the index of that segment's end point.
                n++;

                var segment = new Line(intersections[p], intersections[n]);

                // The occupied check runs before the keep-out check, so an occupied bay inside a
                // keep-out is still reported as occupied.
                if (BayIsOccupied(segment, structure, out var type) && type.HasValue)
                {
                    bays.Add(NogginBay.CreateOccupied(bayIndex, type.Value));
                    continue;
                }

                if (IsWithinKeepOut(segment, setup))
                {
                    bays.Add(NogginBay.CreateEmpty(bayIndex));
                    continue;
                }

                bays.Add(NogginBay.CreateVariable(bayIndex, intersections[p], intersections[n]));
            }

            return new NogginContext(intersections, bays);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Multi-segment axes use their analytical curve, and single-segment axes use their one
        /// segment.
        /// </summary>
        private static ICurve GetMemberAxis(Member m)
        {
            if (m.Axis.Segments.Count > 1)
            {
                return m.Axis.Analytical;
            }

            return m.Axis.Segments.First().Axis;
        }

        private static bool IsWithinKeepOut(Line segment, StaggeredNogginSetup setup)
        {
            if (setup.KeepOuts.Count == 0) { return false; }

            var keepOutLines = setup.KeepOuts.Select(d =>
            {
                return new Line(setup.Datum.PointAtParameter(d.Min), setup.Datum.PointAtParameter(d.Max));
            });

            // Maps each keep-out parameter range onto a stretch of the datum. Any overlap with the
            // bay counts, not only full containment. OfType drops the null results where there is
            // no overlap.
            return keepOutLines.Select(k => Line.CreateBooleanIntersection(new[] { segment, k })).OfType<Line>().Any();
        }

        private static bool BayIsOccupied(Line segment, Structure structure, out NogginType? type)
        {
            // A member counts as occupying the bay only if it is aligned with the bay, its
            // midpoint lies within 1.3 in Z of the bay midpoint, and it covers more than half the
            // bay's length. The first such member decides the result.
            double z = segment.PointAtParameter(.5).Z;

            var alignedWithSegment = new IsAlignedWithDirection(segment.Direction, false);

            var mem = structure.Members
                .Where(alignedWithSegment.Check)
                .Where(m => Math.Abs(m.Axis.PointAtParameter(.5).Z - z) <= 1.3)
                .Where(m => OverlapsOccupied(segment, m))
                .FirstOrDefault();

            if(mem is null)
            {
                type = null;
                return false;
            }

            // A member midpoint exactly level with the bay gives Down.
            if(mem.Axis.PointAtParameter(.5).Z > z)
            {
                type = NogginType.Up;
            }
            else
            {
                type = NogginType.Down;
            }

            return true;
        }

        private static bool OverlapsOccupied(Line segment, Member member)
        {
            // Tests only the first segment of the member's axis.
            var intersectLine = Line.CreateBooleanIntersection(new[] { segment, member.Axis.Segments[0].Axis });

            if (intersectLine is null) { return false; }

            return intersectLine.Length > segment.Length / 2;
        }

        /// <summary>
        /// Measures straight-line distance between the two points, not length along the datum.
        /// </summary>
        private static bool SegmentIsBay(int segmentStart, List<Point3d> intersections, double minBayWidth)
        {
            double w = intersections[segmentStart + 1].DistanceTo(intersections[segmentStart]);
            return w >= minBayWidth;
        }

        #endregion
    }
}
