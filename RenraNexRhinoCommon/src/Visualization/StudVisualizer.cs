/*
 * Builds Rhino display geometry for stud members, mostly by reshaping each segment's breps where
 * swage punches sit. At medium and high mesh detail, the breps are cut by one box per merged swage
 * span and by a larger margin box, then rejoined. The vertices inside the swage are then scaled
 * across the width, so the narrowed section meets the full section through a tapered transition.
 * Low detail returns breps unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Enums;
using STUDIO.RhinoCommon;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Operations;
using RenraNex.Stud.MemberTypes;
using RenraNex.Stud.Operations.Types;
using RenraNex.Members.StudMemberTypeHelpers;
using Box = STUDIO.Core.Geometry.Box;

namespace RenraNexRhinoCommon.Visualization
{
    public class StudVisualizer : RhinoMemberTypeVisualizer
    {
        public override List<Curve> GetCurves(Member member)
        {
            var analyticalCurves = new OperationCurves3d(member).OperationCurves;
            return analyticalCurves.Select(c => c.ToRhinoCurve()).ToList();
        }

        protected override IEnumerable<Brep> PostProcessSegmentBrep_Low(IEnumerable<Brep> breps, Member member, MemberSegment segment, double tol)
        {
            return breps;
        }

        protected override IEnumerable<Brep> PostProcessSegmentBrep_Med(
            IEnumerable<Brep> breps,
            Member member,
            MemberSegment segment,
            double tol)
        {
            return ApplySwages(breps, member, segment, tol);
        }

        protected override IEnumerable<Brep> PostProcessSegmentBrep_High(
            IEnumerable<Brep> breps,
            Member member,
            MemberSegment segment,
            double tol)
        {
            return ApplySwages(breps, member, segment, tol);
        }

        private static IEnumerable<Brep> ApplySwages(
            IEnumerable<Brep> breps,
            Member member,
            MemberSegment segment,
            double tol
        )
        {
            // Operation locations and domains are fractions of member length, so the length
            // tolerance is scaled the same way, e.g. tol 0.01 on a 100 long member gives 0.0001.
            var paramTol = tol / member.Length;
            if (member.MemberType is not StudMemberType studType)
            {
                return breps;
            }

            // Keeps swage punches whose location touches this segment and maps each to its span on
            // the member; punches without a type give null and are dropped by OfType.
            var domains = member.Operations.OfType<IMachine1dPunch>()
                .Where(op => segment.Domain.Contains(op.Location, paramTol) != Containment.Separate)
                .Where(op => op.Type is SwageOperation)
                .Select(s => GetDomainOnMember(s, member))
                .OfType<Domain>();
            if (domains == null || !domains.Any())
            {
                return breps;
            }

            // Transition length is a tenth of the first swage span, turned back into length units,
            // e.g. span 0.02 on a 3000 member gives 0.002 × 3000 = 6.
            var t = (domains.First().Size * 0.1) * member.Length;
            // Ratio of inner to outer width, e.g. width 90 with thickness 1 gives 88/90 ≈ 0.978;
            // used as the cross-width scale.
            var scaleFactor = (studType.Width - 2 * studType.MaterialThickness) / studType.Width;
            
            // Overlapping swage spans are merged first, so each continuous swage gets a single
            // box.
            var swageBoxes = Domain.CreateUnion(domains).Select(d => GetSwageBox(member, segment, d));
            var swageInflated = swageBoxes.Select(b => b.Inflate(t));
            // The half-margin box reaches past the swage faces but stops short of the outer cut,
            // so only vertices on the outer cut stay at full width.
            var swageShrinking = swageBoxes.Select(b => b.Inflate(t / 2));

            var splitBoxes = new List<Box>();
            splitBoxes.AddRange(swageBoxes);
            splitBoxes.AddRange(swageInflated);
            // Cutting at both the swage box and its margin box leaves edges and vertices at both
            // places, which the shrinking step needs in order to move one set and not the other.
            var splitBreps = SplitBreps(breps, splitBoxes, tol);
            
            // split breps by transition boxes
            // scale "core" composite brep by swage operation
            
            
            var shrunkBreps = ShrinkBreps(splitBreps, swageShrinking, tol, scaleFactor);
            // Merging coplanar faces removes split seams that ended up flat after scaling.
            foreach (var b in shrunkBreps)
            {
                b.MergeCoplanarFaces(tol);
            }

            return shrunkBreps;
        }

        private static Box GetSwageBox(
            Member member,
            MemberSegment segment,
            Domain domain
        )
        {
            var geometryProvider = new MemberGeometryProvider();
            // Maps the swage span from member fractions into this segment's own parameter range
            // before the profiles are sampled.
            var startParam = segment.Domain.RemapValueToParameter(domain.Start);
            var endParam = segment.Domain.RemapValueToParameter(domain.End);
            var startProfile = geometryProvider.GetProfileAtParameter(member, segment, startParam);
            var endProfile = geometryProvider.GetProfileAtParameter(member, segment, endParam);
            var profilePlane = geometryProvider.GetProfilePlaneAtParameter(member, segment, domain.Start);
            var profileBox = Box.CreateBoundingBox(new IBoundable3d[] { startProfile, endProfile }, profilePlane);
            // Widening X and Y by their own size makes the box reach past the whole cross-section,
            // while its length stays the swage span.
            profileBox.X = profileBox.X.Inflate(profileBox.X.Size);
            profileBox.Y = profileBox.Y.Inflate(profileBox.Y.Size);
            return profileBox;
        }

        private static IEnumerable<Brep> SplitBreps(IEnumerable<Brep> breps, IEnumerable<Box> boxes, double tol)
        {
            var rhinoBoxBreps = boxes.Select(b => b.ToRhinoBox().ToBrep()).ToList();
            var splitBreps = new List<Brep>();
            foreach (var brep in breps)
            {
                var cutBreps = brep.Split(rhinoBoxBreps, tol);
                // An empty result means the boxes did not cut this brep, so it is kept whole.
                if (cutBreps.Length == 0)
                {
                    cutBreps = new[] { brep };
                }
                splitBreps.AddRange(cutBreps);
            }

            // Rejoining gives composite breps whose faces meet at the new seams.
            return Brep.JoinBreps(splitBreps, tol);
        }

        private static IEnumerable<Brep> ShrinkBreps(
            IEnumerable<Brep> breps,
            IEnumerable<Box> boxes,
            double tol,
            double scaleFactor
        )
        {
            foreach (var box in boxes)
            {
                var xPlane = box.BasePlane.Duplicate();
                xPlane.Origin = box.Center;
                // Scales only along the box X axis, about the box centre, leaving the other two
                // axes untouched.
                var scaleTransform = Transform.Scale(xPlane.ToRhinoPlane(), scaleFactor, 1, 1);
                foreach (var t in breps)
                {
                    // Only vertices strictly inside the box, within tol, are moved.
                    var vertices = t.Vertices
                        .Where(v => box.Contains(v.Location.ToStudioPoint3d(), tol) == Containment.Inside)
                        .Select(v => v.ComponentIndex());
                    // Moves the chosen vertices in place, so the same breps that came in are
                    // returned changed.
                    t.TransformComponent(vertices, scaleTransform, tol, double.MaxValue, true);
                    t.Repair(tol);
                }
            }

            return breps;
        }

        private static Domain GetDomainOnMember(IMachine1dPunch punchOp, Member member)
        {
            var punchType = punchOp?.Type;
            if (punchType == null)
            {
                return null;
            }
            // Converts the punch length span to member fractions and shifts it to the punch
            // location, e.g. span [-15, 15] on a 3000 member at 0.5 gives [0.495, 0.505].
            return punchType.GetLengthDomain() / member.Length + punchOp.Location;
        }
    }
}
