/*
 * Runs one MemberBestPracticizer, built with the assembly prefix flag, over each IPlanarAssembly
 * in the structure; assemblies of other kinds are not touched.
 */
using STUDIO.Core.Changes;
using System.Linq;
using RenraNex.Structures;
using RenraNex.Assemblies;
using RenraNex.Assemblies.Helpers;

namespace RenraNex.Changes.Structures;

public class ApplyBestPractices : Change<Structure>
{
    public bool IncludeAssemblyPrefix { get; set; }

    public ApplyBestPractices(bool includeAssemblyPrefix)
    {
        IncludeAssemblyPrefix = includeAssemblyPrefix;
    }

    public override void Apply(Structure value)
    {
        var practicizer = new MemberBestPracticizer(IncludeAssemblyPrefix);
        foreach (var assembly in value.Assemblies.OfType<IPlanarAssembly>())
        {
            practicizer.Apply(assembly);
        }
    }
}
