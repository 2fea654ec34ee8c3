using System.Collections.Generic;

namespace RenraNex.Sandbox.GH.Unistrut.Model.Spec
{
    /// <summary>
    /// The root of the unistrut specification.
    /// </summary>
    /// <param name="Name">The name of the strut project.</param>
    /// <param name="Assemblies">The collection of assemblies within the project.</param>
    public record StrutProjectSpec(
        string Name,
        List<AssemblySpec> Assemblies);
}
