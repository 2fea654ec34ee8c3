/*
 * Decorator that runs the child strategy on a component only when Condition.Check accepts it;
 * rejected components are skipped with no other effect.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace RenraNex.Regions.Strategies.Component.Decorators;
public abstract class Conditional<T> : ComponentStrategyDecoratorBase<T>
    where T : IDcelComponent
{
    public ICondition<T> Condition { get; set; }

    public Conditional(IComponentStrategy<T> childStrategy, ICondition<T> condition) : base(childStrategy)
    {
        Condition = condition;
    }

    public override void Execute(T component, IRegionBuilder rb)
    {
        if (!Condition.Check(component)) return;
        ChildStrategy.Execute(component, rb);
    }

    public override void Scale(double factor)
    {
        // base.Scale scales the child, and the condition is scaled by the same factor so both stay
        // consistent.
        base.Scale(factor);
        Condition.Scale(factor);
    }
}
