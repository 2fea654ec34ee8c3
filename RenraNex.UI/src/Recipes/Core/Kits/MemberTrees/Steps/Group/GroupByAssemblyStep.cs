/*
 * Recipe step for a GroupByAssembly tree op whose only parameter is the level name, defaulting to
 * "Assembly"; ToOp sets LevelName from it, and TryLoadFrom copies LevelName back.
 */
using STUDIO.Core.DataStructures.Trees.Ops;
using RenraNex.IO.Export.Trees.Ops.Group;
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Group;

public class GroupByAssemblyStep : StepBase<ITreeOp<Member>>
{
    private TextParam _level;

    public GroupByAssemblyStep()
        : base("GroupByAssembly", "Group By Assembly", "Group") { }

    protected override void RegisterParams(ParamManager p)
    {
        _level = p.AddText("Level name", "Level", "Label", "Assembly", false);
    }

    public override ITreeOp<Member> ToOp()
    {
        return new GroupByAssembly() { LevelName = _level.Value };
    }

    public override bool TryLoadFrom(ITreeOp<Member> op)
    {
        // Any other op type, including other grouping ops, returns false and leaves the parameter
        // unchanged.
        if (op is GroupByAssembly groupByAssembly)
        {
            _level.Value = groupByAssembly.LevelName;
            return true;
        }

        return false;
    }
}
