/*
 * Builds stud member breps and, at medium and high detail, narrows the stud across swage punch
 * spans. ApplySwages resolves each punch in the segment through GetPunchType, keeps swages, maps
 * them to member parameter domains and unions them into profile-aligned boxes. The segment breps
 * are split at the swage boxes and at wider transition boxes. Vertices inside half-widened boxes
 * are then scaled along the box plane's X axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenraNex.Machines;
using RenraNex.Members;
using RenraNex.Operations;

using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Enums;

using STUDIO.RhinoCommon.Extensions;

using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;

using Rhino;
using Rhino.Geometry;
using RenraNex.Rhino.Core.Visualization;

using Box = STUDIO.Core.Geometry.Box;
using Transform = Rhino.Geometry.Transform;

namespace RenraNex.Rhino.Core.Visualization
{
    public class StudVisualizer : RhinoMemberTypeVisualizer
    {
        public StudVisualizer() : base(new StudBrepOperationEffectProvider())
        {
        }

        /// <summary>
        /// Low detail skips swage modelling entirely.
        /// </summary>
        protected override IEnumerable<Brep> PostProcessSegmentBrep_Low(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol)
        {
            return breps;
        }

        protected override IEnumerable<Brep> PostProcessSegmentBrep_Med(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol)
        {
            return ApplySwages(breps, member, segment, tol);
        }

        protected override IEnumerable<Brep> PostProcessSegmentBrep_High(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol)
        {
            return ApplySwages(breps, member, segment, tol);
        }

        private static IEnumerable<Brep> ApplySwages(IEnumerable<Brep> breps, Member member,
            MemberSegment segment, double tol)
        {
            // Converts the length tolerance to the member's normalized parameter scale; e.g. tol
            // 0.01 on a 1000-long member gives 0.00001.
            var paramTol = tol / member.Length;

            // Only stud types supply the width and material thickness the narrowing needs, so
            // other types pass through unchanged.
            if (member.MemberType is not StudMemberType stud)
            {
                return breps;
            }

            // Punch types that fail to resolve come back null and fail the SwageOperation test.
            // The query is lazy and re-runs on every enumeration.
            var swageDomains = member.Operations
                .OfType<IMachine1dPunch>()
                .Where(op => segment.Domain.Contains(op.Location, paramTol) != Containment.Disjoint)
                .Select(op => (op, GetPunchType(member, op)))
                .Where(item => item.Item2 is SwageOperation)
                .Select(item => GetDomainOnMember(item.op, item.Item2, member))
                .OfType<Domain>();

            if (!swageDomains.Any())
            {
                return breps;
            }

            // The first swage's span sets the transition for all swages; e.g. domain size 0.02 on
            // a 1000-long member gives 0.02 × 0.1 × 1000 = 2.
            var transitionLength = swageDomains.First().Size * 0.1 * member.Length;

            // Width 40 and thickness 1 give (40 − 2) / 40 = 0.95.
            var scaleFactor = ((stud.Width) - (2 * stud.MaterialThickness)) / stud.Width;

            // Overlapping swage domains merge first, so each merged span yields one box; this
            // sequence is lazy and rebuilt by each consumer below.
            var swageBoxes = Domain.CreateUnion(swageDomains)
                .Select(d => GetSwageBox(member, segment, d));

            var transitionBoxes = swageBoxes.Select(b => b.Inflate(transitionLength));

            // Vertices on the swage-box cuts fall inside these half-widened boxes and move, while
            // those on the transition-box cuts stay, which tapers the narrowing.
            var teaserTransitionBoxes = swageBoxes.Select(b => b.Inflate(transitionLength / 2.0));

            // Cutting at both the swage and transition boundaries creates the vertices that the
            // scaling later moves.
            var splitBreps = SplitBreps(breps, [.. swageBoxes, .. transitionBoxes], tol);

            var shrinkenBreps = ShrinkBreps(splitBreps, teaserTransitionBoxes, tol, scaleFactor);

            // Removes the extra planar faces left by splitting where the surface stayed flat.
            foreach (var b in shrinkenBreps)
            {
                b.MergeCoplanarFaces(tol);
            }
            return shrinkenBreps;
        }

        private static Box GetSwageBox(Member member, MemberSegment segment, Domain domain)
        {
            var geometryProvider = new MemberGeometryProvider();

            // Member-level domain bounds become this segment's own parameters for sampling
            // profiles.
            var startParam = segment.Domain.RemapValueToParameter(domain.Start);
            var endParam = segment.Domain.RemapValueToParameter(domain.End);

            var startCurve = geometryProvider.GetProfileAtParameter(member, segment, startParam);
            var endCurve = geometryProvider.GetProfileAtParameter(member, segment, endParam);

            var plane = geometryProvider.GetProfilePlaneAtParameter(member, segment, domain.Start);

            // Bounding both end profiles in the profile plane makes the box span the swage length.
            var b = Box.CreateBoundingBox(new IBoundable3d[] { startCurve, endCurve }, plane);

            // Enlarging X and Y by their own size lets the cutter pass fully through the profile.
            b.X = b.X.Inflate(b.X.Size);
            b.Y = b.Y.Inflate(b.Y.Size);

            return b;
        }

        private static IEnumerable<Brep> SplitBreps(IEnumerable<Brep> breps, IEnumerable<Box> boxes, double tol)
        {
            var cutters = boxes.Select(b => b.ToRhinoBox().ToBrep()).ToList();

            var splits = new List<Brep>();
            foreach (var brep in breps)
            {
                var res = brep.Split(cutters, tol);
                // An empty result means no cutter hit this brep, so it is kept whole.
                if (res.Length == 0)
                {
                    splits.Add(brep);
                }
                else
                {
                    splits.AddRange(res);
                }
            }

            // Rejoining gives each shrink pass one brep with shared vertices rather than loose
            // pieces.
            return Brep.JoinBreps(splits, tol);
        }

        private static IEnumerable<Brep> ShrinkBreps(IEnumerable<Brep> breps, IEnumerable<Box> boxes, double tol, double scaleFactor)
        {
            foreach (var box in boxes)
            {
                // Duplicating keeps the box's own plane unchanged while the scale centre moves to
                // the box centre.
                var p = box.BasePlane.Duplicate();
                p.Origin = box.Center;

                // Scales only along the plane's X axis, leaving the other two axes untouched.
                var transform = Transform.Scale(p.ToRhinoPlane(), scaleFactor, 1, 1);

                foreach (var brep in breps)
                {
                    // Only vertices strictly inside the box, within tol, are selected.
                    var indices = brep.Vertices
                        .Where(v => box.Contains(v.Location.ToStudioPoint3d(), tol) == Containment.Inside)
                        .Select(v => v.ComponentIndex());

                    // Moves the vertices in place, so the same brep objects are mutated and
                    // returned.
                    brep.TransformComponent(indices, transform, tol, double.MaxValue, true);
                    brep.Repair(tol);
                }
            }

            return breps;
        }

        private static IMachine1dPunchType GetPunchType(Member member, IMachine1dPunch punch)
        {
            if (member.MemberType?.Machine is not IPunchMachine1d machine)
            {
                return null;
            }

            // Guid.Empty marks a punch not bound to a machine; a punch bound to a different
            // machine is dropped.
            if (punch.MachineId != Guid.Empty && punch.MachineId != member.MemberType.MachineId)
            {
                return null;
            }

            var type = machine.GetOperation(punch.Name);

            if (type is null)
            {
                // Only unbound punches fall back to their own stored type when the machine has no
                // operation by that name.
                if (punch.MachineId != Guid.Empty)
                {
                    return null;
                }

                type = punch.Type;
            }

            return type;
        }

        private static Domain GetDomainOnMember(IMachine1dPunch punchOp, IMachine1dPunchType punchType, Member member)
        {
            // E.g. length domain [−5, 5] on a 1000-long member at location 0.3 gives [0.295,
            // 0.305].
            return punchType.GetLengthDomain() / member.Length + punchOp.Location;
        }
    }
}
