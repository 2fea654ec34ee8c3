using STUDIO.Core.Geometry;
using RenraNex.Members;

namespace RenraNex.Sandbox.GH.Unistrut.Model.Spec
{
    /// <summary>
    /// Represents a single UNISTRUT member in the specification.
    /// </summary>
    /// <param name="Name">The unique name of the member.</param>
    /// <param name="Axis">The line representing the central spine of the back flange.</param>
    /// <param name="Profile">The key to the setup (e.g. P1000, P1001...) that defines the relative members.</param>
    /// <param name="XJustification">Horizontal justification of the lines in the profile.</param>
    /// <param name="YJustification">Vertical justification of the lines in the profile.</param>
    /// <param name="ProfileYAxis">The up direction of the profile.</param>
    /// <param name="Tags">Comma-separated tags</param>
    public record MemberSpec(
        string Name,
        Line Axis,
        string Profile,
        XJustification XJustification,
        YJustification YJustification,
        Vector3d ProfileYAxis,
        string Tags);
}
