/*
 * Reverses a member's direction in place: the member takes a reversed copy of its axis, and its
 * left and right justification swap so the section stays on the same side.
 */
using System;
using System.Collections.Generic;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Changes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;

namespace RenraNex.Members.Helpers
{
    public class ReverseAxis : Change<Member>
    {

        public static void Execute(Member member)
        {
            // The normal at parameter 1, the old end, becomes the normal at the new start.
            SegmentedMemberAxis reversed = new SegmentedMemberAxis(
                (ISegmentedCurve)CurveHelpers.Reverse(member.Axis.Analytical.Duplicate()),
                member.Axis.NormalAt(1));

            double tol = RenraNexProject.ActiveProject.DistanceTolerance;

            // With CreateNewMember off, the existing member receives the reversed axis.
            AxisTransfer transfer = new AxisTransfer(member, new List<IMemberAxis>(1) { reversed }, tol) { CreateNewMember = false };
            transfer.Execute();

            // Center stays as it is; any other value throws NotImplementedException.
            member.XJustification = member.XJustification switch
            {
                XJustification.Left => XJustification.Right,
                XJustification.Center => XJustification.Center,
                XJustification.Right => XJustification.Left,
                _ => throw new NotImplementedException(),
            };
        }

        public override void Apply(Member member)
        {
            Execute(member);
        }
    }
}
