/*
 * Recipe step with no parameters that builds a TrueCondition<object> and loads back only that
 * exact type.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Members;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.Conditions.Steps.Generic;

public class TrueConditionStep : StepBase<ICondition>
{
    public TrueConditionStep()
        : base("True Condition", "True", "Generic") { }

    protected override void RegisterParams(ParamManager p)
    {
    }

    public override ICondition ToOp() => new TrueCondition<object>();

    public override bool TryLoadFrom(ICondition op)
    {
        // A TrueCondition with any other type argument fails this test and returns false.
        if (op is TrueCondition<object>)
            return true;

        return false;
    }
}
