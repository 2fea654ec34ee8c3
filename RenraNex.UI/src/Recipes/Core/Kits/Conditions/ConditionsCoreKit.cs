using STUDIO.Core.Conditions;
using RenraNex.UI.Recipes.Core.Kits.Conditions.Steps.Generic;
using RenraNex.UI.Recipes.Core.Kits.Conditions.Steps.Members;
using RenraNex.UI.Recipes.Core.Steps;

namespace RenraNex.UI.Recipes.Core.Kits.Conditions;

/// <summary>
/// Builds the steps for editing conditions.
/// </summary>
public class ConditionsCoreKit : IRecipeEditorCoreKit<ICondition>
{
    public string Title => "Edit Member Tree Recipe";

    public StepRegistry<ICondition> CreateRegistry()
    {
        var registry = new StepRegistry<ICondition>();

        // Both steps are registered under the same key.
        registry.Register<TrueConditionStep>("membertree.groupby.structure");
        registry.Register<LengthStep>("membertree.groupby.structure");

        return registry;
    }
}
