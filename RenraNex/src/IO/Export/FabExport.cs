/*
 * Turns member trees into exportable data for machines and writes that data out. Each tree is
 * flattened and its members are grouped by their type's machine. Each group asks that machine for
 * one IExportableData item, and this happens once, in the constructor. The trees come either from
 * assemblies, one tree per assembly, or from splitting a single tree into smaller trees. Export
 * then writes every item under the options' root path, using the same options object that was
 * given to the machines.
 */
using RenraNex.Assemblies;
using RenraNex.IO.Export.Trees;
using RenraNex.Machines;
using RenraNex.Members;
using STUDIO.Core.DataStructures.Trees;
using STUDIO.Core.DataStructures.Trees.Utilities;
using STUDIO.Core.Export;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.IO.Export;

public class FabExport
{
    public List<IExportableData> Data { get; private set; }
    public FabExportOptions Options { get; private set; }

    private FabExport(IEnumerable<Tree<Member>> trees, FabExportOptions options)
    {
        Data = CreateExportData(trees, options);
        Options = options;
    }

    public static FabExport FromAssemblies(IEnumerable<IAssembly> assemblies, FabExportOptions options) =>
        new(assemblies.Select(a => MemberTreeFactory.FromAssembly(a)), options);

    public static FabExport FromTree(Tree<Member> tree, FabExportOptions options, string? levelName = null) =>
        new(GetSubTrees(tree, levelName), options);
    
    public void Export()
    {
        foreach (var data in Data) data.Export(Options.ExportPathRoot);
    }
    
    private static List<IExportableData> CreateExportData(IEnumerable<Tree<Member>> groups,
        FabExportOptions options)
    {
        List<IExportableData> data = new();
        foreach (var group in groups)
        {
            // Members whose type is missing, or whose type has no machine, are left out of the
            // export without any error.
            var members = group.ToList().Where(m => m.MemberType?.Machine != null);
            // Grouping happens inside each tree. A machine used in three trees therefore yields
            // three separate data items, not one.
            foreach (var machineMembers in members.GroupBy(m => m.MemberType!.Machine!).ToList())
                data.Add(machineMembers.Key.CreateExportData(machineMembers, options));
        }

        return data;
    }

    /// <summary>
    /// With a level name, the tree is split by that level. Without one, every group node whose
    /// children are all leaves becomes its own tree, built from a duplicate of the node. A group
    /// node with no children also passes this test, because All is true on an empty set.
    /// </summary>
    private static List<Tree<Member>> GetSubTrees(Tree<Member> tree, string? levelName = null)
    {
        if (levelName != null)
            return tree.ExtractBranchesByLevelName(levelName).ToList();
        
        return tree.Root.DescendantsOfType<Member, GroupNodeBase<Member>>()
            .Where(n => n.Children.All(c => c is LeafNode<Member>))
            .Select(n => new Tree<Member>((GroupNodeBase<Member>)n.Duplicate()))
            .ToList();
    }
}
