/*
 * Supplies the recipe editor's title and a registry of seven member-tree steps (five grouping
 * steps, a name sort and a batching step), each under its own string key.
 */
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Batch;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Group;
using RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Sort;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.MemberTrees;

public sealed class MemberTreeCoreKit : IRecipeEditorCoreKit<ITreeOp<Member>>
{
    public string Title => "Edit Member Tree Recipe";

    public StepRegistry<ITreeOp<Member>> CreateRegistry()
    {
        // Each call builds a new registry, so callers never share registrations.
        var registry = new StepRegistry<ITreeOp<Member>>();

        registry.Register<GroupByPropertyStep>("membertree.groupby.property");
        registry.Register<GroupByStructureStep>("membertree.groupby.structure");
        registry.Register<GroupByAssemblyStep>("membertree.groupby.assembly");
        registry.Register<GroupByMemberTyepStep>("membertree.groupby.membertype");
        registry.Register<GroupByMachineStep>("membertree.groupby.machine");
        registry.Register<SortByNameStep>("membertree.sortby.name");
        registry.Register<BatchAtLevelStep>("membertree.batchAtLevel");

        return registry;
    }
}
