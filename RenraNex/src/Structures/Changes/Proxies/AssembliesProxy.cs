/*
 * Lifts an assembly change up to the structure level by running it on each assembly in
 * structure.Assemblies that passes Condition. A null Condition, which the constructor uses when
 * none is given, counts as a pass, so the change then runs on every assembly.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Assemblies;
using RenraNex.Commands;
using RenraNex.Members;

namespace RenraNex.Structures.Changes.Proxies;

public class AssembliesProxy : Change<Structure>
{
    public IChange<IAssembly> Change { get; set; }
    
    public ICondition<IAssembly> Condition { get; set; }

    public AssembliesProxy(IChange<IAssembly> change, ICondition<IAssembly> condition = null)
    {
        Change = change;
        Condition = condition;
    }

    public override void Apply(Structure structure)
    {
        foreach (var assembly in structure.Assemblies)
        {
            if(Condition == null || Condition.Check(assembly))
                Change.Apply(assembly);
        }
    }
}
