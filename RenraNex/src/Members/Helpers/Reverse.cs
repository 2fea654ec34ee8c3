using System.Collections.Generic;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.CurveHelpers;
using RenraNex.Projects;

namespace RenraNex.Members.Helpers;

/// <summary>
/// Reverses a members direction.
/// </summary>
public static class Reverse
{
    /// <summary>
    /// Reverses the members direction.
    /// </summary>
    /// <param name="member">Member to operate on.</param>
    public static void Execute(Member member)
    {
        // Create a new MemberAxis from the reversed curve and back normal
        SegmentedMemberAxis reversedAxis = new SegmentedMemberAxis((ISegmentedCurve)CurveHelpers.Reverse(member.Axis.Analytical.Duplicate()), member.Axis.NormalAt(1));

        // Create an axis transfer object to map the connections onto the reversed member axis
        double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;
        // The curve is reversed, and the normal is taken at parameter 1, the old end, which
        // becomes the new start. AxisTransfer then moves connections and operations onto the
        // reversed axis in place.
        AxisTransfer transfer = new AxisTransfer(member, new List<IMemberAxis> { reversedAxis }, tolerance)
        {
            // Update the existing member
            CreateNewMember = false
        };
        transfer.Execute();
    }
}
