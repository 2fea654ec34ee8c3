/*
 * Recipe step with one domain parameter that builds a Length condition from it and, when loading,
 * copies a Length op's accepted range back into that parameter.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using RenraNex.Conditions.Members;
using RenraNex.UI.Recipes.Core.Params.Simple;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.Conditions.Steps.Members;

public class LengthStep : StepBase<ICondition>
{
    private DomainParam _domain;

    public LengthStep()
        : base("Length", "Length", "Members") { }

    protected override void RegisterParams(ParamManager p)
    {
        // Domain(5, 10) is only the starting value; a loaded op overwrites it.
        _domain = p.AddDomain("Domain", "D", "Length domain", new Domain(5, 10), false);
    }

    public override ICondition ToOp() => new Length(_domain.Value, true);

    public override bool TryLoadFrom(ICondition op)
    {
        // Any Length op is accepted, and its domain is copied back into the step.
        if (op is Length length)
        {
            _domain.Value = length.AcceptedRange;
            return true;
        }

        return false;
    }
}
