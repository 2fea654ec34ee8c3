/*
 * Recipe step for a BatchAtLevel tree op, with a level name defaulting to "Structure" and a count
 * defaulting to 10. ToOp builds the op from the current values, and TryLoadFrom copies LevelName
 * and Count back from an existing BatchAtLevel.
 */
using STUDIO.Core.DataStructures.Trees.Ops;
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using RenraNex.IO.Export.Trees.Ops;
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.MemberTrees.Steps.Batch;

public class BatchAtLevelStep : StepBase<ITreeOp<Member>>
{
    private TextParam _level;
    private IntParam _count;

    public BatchAtLevelStep()
        : base("Batch at Level", "Batch at Level", "Batch") { }

    protected override void RegisterParams(ParamManager p)
    {
        _level = p.AddText("Level name", "Level", "Label", "Structure", false);
        _count = p.AddInt("Batch Count", "Count", "Number of members per batch", 10, false);
    }

    public override ITreeOp<Member> ToOp()
    {
        // Values are read at call time, so edits made after loading reach the new op.
        return new BatchAtLevel(_level.Value, _count.Value);
    }

    public override bool TryLoadFrom(ITreeOp<Member> op)
    {
        if (op is BatchAtLevel batchLevel)
        {
            _level.Value = batchLevel.LevelName;
            _count.Value = batchLevel.Count;
            return true;
        }

        return false;
    }
}
