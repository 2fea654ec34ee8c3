/*
 * Replays assembly steps over a structure. Members with a DelayAssembly attribute are first mapped
 * to the subassembly names they wait for and are kept out of subassemblies built from the
 * structure. Each step gets or builds its target, nests the listed children under it, then
 * releases the delayed members whose awaited names are all nested below it, recording the target's
 * member ids before and after.
 */
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Members;
using RenraNex.Sandbox.GH.AssemblySteps.Model;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Sandbox.GH.AssemblySteps.Functions;

public class Assemble
{
    public List<AssemblyStep> Steps { get; }

    public Assemble(List<AssemblyStep> steps) => Steps = steps;

    public List<StepResult> Execute(Structure structure)
    {
        var results = new List<StepResult>();

        var dependencies = BuildDependencies(structure);

        var subassemblies = new Dictionary<string, ISubAssembly>();

        foreach (var step in Steps)
        {
            // Targets are built once and reused across steps, while a child name is reused only if
            // an earlier step targeted it; otherwise it is built anew.
            if (!subassemblies.TryGetValue(step.To, out var parent))
            {
                subassemblies[step.To] = CreateSubAssembly(step.To, structure, dependencies);
                parent = subassemblies[step.To];
            }

            var existing = new List<Guid>(parent.Members);

            foreach (var add in step.Add)
            {
                if (!subassemblies.TryGetValue(add, out var child))
                    child = CreateSubAssembly(add, structure, dependencies);

                parent.Add(child);
            }

            // Release sees the children added at this step as well.
            AddDependents(parent, ref dependencies);

            // Members [a, b] before and [a, b, c, d] after give added [c, d], including any
            // delayed members just released.
            var added = parent.Members.Except(existing).ToList();

            results.Add(new StepResult(added, existing));
        }

        return results;
    }

    private Dictionary<Guid, List<string>> BuildDependencies(Structure structure)
    {
        var dependencies = new Dictionary<Guid, List<string>>();

        foreach (var member in structure.Members)
        {
            if (member.Attributes.TryGet("DelayAssembly", out ObjectAttribute attr))
            {
                // "9-Window, *" on a member of assembly "1-Wall" ends as [9-Window, 1-Wall].
                var ids = attr.Value.Split(',').Select(s => s.Trim()).ToList();
                if (ids.Contains("*")) ids.Remove("*");

                // The defined component name is also a dependency, ensuring all remainder members are contained within the name assembly. 
                ids.Add(member.Assembly.Name);

                dependencies.Add(member.Id, ids.Distinct().ToList());
            }
        }

        return dependencies;
    }

    private void AddDependents(ISubAssembly sub, ref Dictionary<Guid, List<string>> dependencies)
    {
        // The set covers subassemblies nested at any depth but not sub itself, so a member waiting
        // on its own assembly is released only under a higher parent.
        var allAssemblyNames = sub.SubAssemblies.Select(sa => sa.Name).ToHashSet();

        var matched = dependencies
            .Where(kvp => kvp.Value.All(v => allAssemblyNames.Contains(v)))
            .Select(kvp => kvp.Key)
            .ToList();

        foreach (var id in matched)
            dependencies.Remove(id);

        sub.AddMembers(matched);
    }

    private SubAssembly CreateSubAssembly(string name, Structure structure, Dictionary<Guid, List<string>> dependencies)
    {
        var subassembly = new SubAssembly(name);
        var assembly = structure.Assemblies.FirstOrDefault(a => a.Name == name);

        if (assembly != null)
        {
            subassembly.AddMembers(assembly.MemberIds.Where(id => !dependencies.ContainsKey(id)));
        }

        return subassembly;
    }
}
