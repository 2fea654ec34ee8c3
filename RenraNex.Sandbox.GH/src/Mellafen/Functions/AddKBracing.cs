/*
 * Adds zig-zag diagonal bracing to the bay around each given point. For each point it finds the
 * nearest vertical on either side and the horizontals between them. Each interior horizontal is
 * doubled: a shifted copy is added, and the original is kept with its normals flipped. Diagonals
 * then alternate direction from level to level, ending on cut planes set just inside the
 * verticals. Splits are cached across bay points, and all changes are applied after every bay is
 * processed.
 */
using STUDIO.Core.Conditions;
using RenraNex.Changes.Structures;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions.Composites;
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Geometry;
using RenraNex.Conditions.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Assemblies;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Results;

namespace RenraNex.Sandbox.GH.Mellafen.Functions
{
    public class AddKBracing : Change<Structure>
    {
        private readonly IMemberType _memberType;
        private readonly ICondition<Member> _memberFilter;
        private readonly List<Point3d> _bayPoints;
        private readonly List<Point3d> _avoidPoints;
        /// <summary>
        /// Maps an original horizontal's Id to its split pair, ordered lower then upper. It is
        /// cleared on each Apply, so pairs never carry over between runs.
        /// </summary>
        private readonly Dictionary<Guid, Member[]> _splitHorizontals = new Dictionary<Guid, Member[]>();

        public AddKBracing(IMemberType memberType, ICondition<Member> memberFilter, List<Point3d> bayPoints, List<Point3d> avoidPoints)
        {
            _memberType = memberType ?? throw new ArgumentNullException(nameof(memberType));
            _memberFilter = memberFilter ?? new TrueCondition<Member>();
            _bayPoints = bayPoints;
            _avoidPoints = avoidPoints;
        }

        public override void Apply(Structure structure)
        {
            var toAdd = new List<Member>();
            var toModify = new List<Member>();
            _splitHorizontals.Clear();
            foreach (var point in _bayPoints)
            {
                // Results are gathered across all bay points and applied in one batch; a
                // horizontal shared by two bay points is split once and its pair reused.
                GenerateMembers(structure, point, _avoidPoints, out var modify, out var add);
                toAdd.AddRange(add);
                toModify.AddRange(modify);
            }

            // The flipped originals replace their stored members before the new members are added.
            // Each horizontal is replaced only once, because a reused split adds nothing to the
            // modify lists.
            ReplaceMembers.Execute(structure, toModify);
            AddMembers.Execute(structure, toAdd, true);
            AddMembersToAssemblies.Execute(structure, toAdd);
        }

        private void GenerateMembers(Structure structure, Point3d point, List<Point3d> avoidPoints, out List<Member> modify, out List<Member> add)
        {
            modify = new List<Member>(); 
            add = new List<Member>();

            GetReleventMembers(structure, point, out Member left, out Member right, out var horizontals);

            // members always has an even length: the bottom horizontal, two entries per interior
            // horizontal, then the top one. For example, four horizontals give six entries, which
            // make three consecutive pairs and so three diagonals. A single horizontal appears
            // twice.
            var members = new List<Member>(1) { horizontals[0] };
            for (int i = 1; i < horizontals.Count - 1; i += 1)
            {
                var up = horizontals[i];
                // A horizontal already split for a neighbouring bay reuses its cached pair, so it
                // gets no second copy.
                if (_splitHorizontals.TryGetValue(up.Id, out var split))
                {
                    members.Add(split[0]);
                    members.Add(split[1]);
                    continue;
                }
                var down = up.Duplicate();
                down.ConnectionIds.Clear();
                down.Id = Guid.NewGuid();
                // The unconnected copy, with a fresh Id, is shifted along the original's start
                // normal by the member type's height. This puts it on the normal side of the
                // original.
                down.Transform(Transform.CreateTranslation(up.Axis.NormalAt(0) * up.MemberType.Height));
                add.Add(down);

                var modified = up.Duplicate();
                // The original keeps its Id but has every segment normal reversed, and is queued
                // as a replacement.
                foreach (var segment in modified.Axis.Segments)
                    segment.Normal *= -1;
                modify.Add(modified);

                // Orders the pair from bottom to top. When the normal points upward, the shifted
                // copy lies above, so the original goes first; otherwise the copy goes first.
                if (up.Axis.NormalAt(0).Dot(Vector3d.WorldZ) > 0) 
                {
                    members.Add(modified);
                    members.Add(down);
                }
                else
                {
                    members.Add(down);
                    members.Add(modified);
                }
                _splitHorizontals[up.Id] = new[] { members[members.Count - 2], members[members.Count - 1] };
            }
            members.Add(horizontals.Last());

            add.AddRange(CreateDiagonals(structure, members, left, right, avoidPoints));
        }

        private List<Member> CreateDiagonals(Structure structure, List<Member> h, Member left, Member right, List<Point3d> avoidPoints)
        {
            GetDiagonalPlanes(structure, left, right, out var lp, out var rp);
            var plane = structure.Assemblies.OfType<IPlanarAssembly>().First().Plane;
            var axes = GetDiagonalAxes(h, plane, lp, rp);
            // If any diagonal end lies within 3 units of an avoid point, the pattern is rebuilt
            // with the left and right planes swapped, mirroring every diagonal. The mirrored
            // result is not checked again.
            if (axes.SelectMany(a => new List<Point3d>() { a.Start, a.End }).Any(p => avoidPoints.Any(ap => ap.DistanceTo(p) < 3)))
                axes = GetDiagonalAxes(h, plane, rp, lp);
            return axes.Select(axis => CreateDiagonal(axis, plane.Z)).ToList();
        }

        private List<Line> GetDiagonalAxes(List<Member> h, Plane assemblyPlane, Plane leftPlane, Plane rightPlane)
        {
            var pairs = new List<List<Member>>();
            for (int i = 0; i + 1 < h.Count; i += 2)
                pairs.Add(new List<Member>(2) { h[i], h[i + 1] });

            var axes = new List<Line>();
            for (int i = 0; i < pairs.Count; i++)
            {
                // Even pairs run from the right plane on the lower member to the left plane on the
                // upper one, and odd pairs do the reverse, so successive diagonals zig-zag up the
                // bay.
                var planes = i % 2 != 0 ? new List<Plane>(2) { leftPlane, rightPlane } :
                                          new List<Plane>(2) { rightPlane, leftPlane };
                axes.Add(CreateDiagonalAxis(pairs[i].ToList(), planes, assemblyPlane.Z));
            }
            return axes;
        }

        private Line CreateDiagonalAxis(List<Member> h, List<Plane> plane, Vector3d frameZ)
        {
            // Each end is the first point where a member's analytical axis crosses its plane;
            // First() throws if the crossing yields no point.
            CurvePlane.Intersect(h[0].Axis.Analytical, plane[0], 0.001, 0.01, out List<Curve3dHit> hits);
            var p0 = hits.OfType<Curve3dHit.PointHit>().First().Point;
            CurvePlane.Intersect(h[1].Axis.Analytical, plane[1], 0.001, 0.01, out List<Curve3dHit> hits2);
            var p1 = hits2.OfType<Curve3dHit.PointHit>().First().Point;

            return new Line(p0, p1);
        }

        private Member CreateDiagonal(Line axis, Vector3d frameZ) 
        {
            return new Member(axis, "", axis.Direction.Cross(frameZ)) 
            { 
                MemberTypeId = _memberType.Id, 
                YJustification = YJustification.Middle,
                Priority = 20 
            };
        }

        private void GetDiagonalPlanes(Structure structure, Member left, Member right, out Plane lp, out Plane rp)
        {
            // Each cut plane passes through its vertical's start point, offset by 2.15 along the
            // assembly X axis, and uses that offset as its normal. Given GetX's sign, "left"
            // verticals lie on the +X side of the bay point, so both offsets move toward the bay.
            var thickness = 2.15;
            var plane = structure.Assemblies.OfType<IPlanarAssembly>().First().Plane;
            var ltrans = plane.Orient(new Vector3d(-thickness, 0, 0));
            var rtrans = plane.Orient(new Vector3d(thickness, 0, 0));
            lp = new Plane(left.Axis.PointAtParameter(0) + ltrans, ltrans);
            rp = new Plane(right.Axis.PointAtParameter(0) + rtrans, rtrans);
        }


        private void GetReleventMembers(Structure structure, Point3d point, out Member left, out Member right, out List<Member> horizontals)
        {
            var assemblyPlane = structure.Assemblies.OfType<IPlanarAssembly>().First().Plane;
            var condition = new AndCondition<Member>(new[]
            {
                _memberFilter,
                new IsAlignedWithAssemblyDirection(new Vector3d(0, 1, 0), true),
                new RenraNex.Conditions.Members.IntersectsPlane(new Plane(point, assemblyPlane.Z, assemblyPlane.X), 0.01)
            });

            var verticals = structure.Members.Where(condition.Check);
            var xDict = verticals.ToDictionary(m => m, m => GetX(m, assemblyPlane, point));
            // GetX is the point's X minus the member midpoint's X, and each side takes the member
            // nearest the point. For example, values -7, -2, 4 and 9 select -2 as left and 4 as
            // right. A value of exactly 0 counts as neither side.
            left = verticals.Where(m => xDict[m] < 0).OrderBy(m => -xDict[m]).First();
            right = verticals.Where(m => xDict[m] > 0).OrderBy(m => xDict[m]).First();

            var elevationRange = Domain.CreateIntersection(new[] { GetZDomain(left), GetZDomain(right) });
            var horizontalCondition = new IntersectsPlane(new Plane(point, assemblyPlane.Z, Vector3d.WorldZ), 0.01);
            horizontals = structure.Members
                .Where(horizontalCondition.Check)
                .Where(m => elevationRange.DoesIntersect(GetZDomain(m)))
                .OrderBy(m => m.Axis.PointAtParameter(0.5).Z).ToList();
            horizontals = FilterHorizontals(horizontals);
        }

        private List<Member> FilterHorizontals(List<Member> horizontals)
        {
            // Drops the bottom horizontal if its mid-height is within 3 of the next one, and
            // likewise for the top. For example, mid-heights 0, 2, 50, 98 and 100 leave 2, 50 and
            // 98.
            int tolerance = 3;
            var lst = horizontals.ToList();
            if (lst.Count < 2) return lst;
            if (Math.Abs(GetZDomain(lst[0]).RemapParameterToValue(0.5) - GetZDomain(lst[1]).RemapParameterToValue(0.5)) < tolerance) lst.RemoveAt(0);
            if (lst.Count < 2) return lst;
            if (Math.Abs(GetZDomain(lst[lst.Count - 1]).RemapParameterToValue(0.5) - GetZDomain(lst[lst.Count - 2]).RemapParameterToValue(0.5)) < tolerance) lst.RemoveAt(lst.Count - 1);
            return lst;
        }

        private Domain GetZDomain(Member member) => new Domain(new[] { member.Axis.Analytical.Start.Z, member.Axis.Analytical.End.Z });

        private double GetX(Member member, Plane plane, Point3d point) => (plane.GetRelativeCoordinatesOf(point) - plane.GetRelativeCoordinatesOf(member.Axis.PointAtParameter(0.5))).X;
    }
}
