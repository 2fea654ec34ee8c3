using System.Collections.Generic;

namespace RenraNex.Sandbox.GH.Unistrut.Model
{
    /// <summary>
    /// Defines a set of relative members that compose a wall profile.
    /// </summary>
    /// <param name="Name">The name of the setup (e.g., P1000, P1001).</param>
    /// <param name="RelativeMembers">The collection of relative members.</param>
    public record UnistrutProfile(
        string Name,
        List<RelativeMember> RelativeMembers);
}
