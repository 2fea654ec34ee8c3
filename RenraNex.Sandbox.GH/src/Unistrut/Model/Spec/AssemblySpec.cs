using System.Collections.Generic;

namespace RenraNex.Sandbox.GH.Unistrut.Model.Spec
{
    /// <summary>
    /// Represents a named assembly within the unistrut specification.
    /// </summary>
    /// <param name="Name">The name of the assembly.</param>
    /// <param name="Members">The collection of UNISTRUT members within this assembly.</param>
    /// <param name="Punches">The collection of punch metadata for this assembly (optional).</param>
    public record AssemblySpec(
        string Name,
        List<MemberSpec> Members,
        List<PunchSpec> Punches);
}
