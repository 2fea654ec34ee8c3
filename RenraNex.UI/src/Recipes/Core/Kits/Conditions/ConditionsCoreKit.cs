/*
 * Supplies the condition editor with a new registry that holds two step types, each registered
 * under a dotted string key.
 */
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

        // Each key follows a "conditions.group.name" pattern, where the group matches the step's
        // namespace, Generic or Members.
        registry.Register<TrueConditionStep>("conditions.generic.true");
        registry.Register<LengthStep>("conditions.members.length");

        return registry;
    }
}
