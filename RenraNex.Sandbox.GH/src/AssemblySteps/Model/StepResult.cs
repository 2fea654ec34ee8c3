/*
 * Holds the member ids added at one step and those present before it, and wraps each list in a new
 * HasId condition on every read.
 */
namespace RenraNex.Sandbox.GH.AssemblySteps.Model;

using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Identifiables;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;

public class StepResult
{
    public List<Guid> Added { get; }
    public List<Guid> Existing { get; }

    public ICondition<Identifiable> AddedCondition => new HasId(Added);
    public ICondition<Identifiable> ExistingCondition => new HasId(Existing);

    public StepResult(List<Guid> added, List<Guid> existing)
    {
        Added = added;
        Existing = existing;
    }
}
