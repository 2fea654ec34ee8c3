using STUDIO.Core.Geometry;
using RenraNex.Members;
using System;

namespace RenraNex.Sandbox.GH.Unistrut.Model
{
    /// <summary>
    /// Represents a wall member whose position is defined relative to another member.
    /// </summary>
    /// <param name="MemberTypeId">The type of member (e.g., wood stud, metal track).</param>
    /// <param name="Origin">The 2D origin of the member in the local coordinate system.</param>
    /// <param name="Normal">The Y-axis (up direction) of the member in the local coordinate system.</param>
    /// <param name="XJustification">Horizontal justification of the member within the wall profile.</param>
    /// <param name="YJustification">Vertical justification of the member within the wall profile.</param>
    public record RelativeMember(
        Guid MemberTypeId,
        Vector2d Origin,
        Vector2d Normal,
        XJustification XJustification = XJustification.Right,
        YJustification YJustification = YJustification.Middle);
}
