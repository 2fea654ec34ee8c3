/*
 * Parameterless recipe step that builds a SortByName tree op and accepts any SortByName when
 * loading, so there is nothing to copy back.
 */
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.IO.Export.Trees.Ops;
using RenraNex.Members;
using RenraNex.IO.Export.Trees.Ops.Sort;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Sort;

public class SortByNameStep : StepBase<ITreeOp<Member>>
{
    public SortByNameStep()
        : base("SortByName", "Sort By Name", "Sort") { }

    protected override void RegisterParams(ParamManager p)
    {
    }

    /// <summary>
    /// A new op is built on every call.
    /// </summary>
    public override ITreeOp<Member> ToOp() => new SortByName();

    public override bool TryLoadFrom(ITreeOp<Member> op)
    {
        if (op is SortByName)
            return true;

        return false;
    }
}
