/*
 * Decorator that runs the child strategy on a component and then marks that component inhibited in
 * the region builder.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Component.Decorators;
public abstract class Inhibitor<T> : ComponentStrategyDecoratorBase<T> 
    where T : IDcelComponent
{
    public Inhibitor(IComponentStrategy<T> childStrategy) : base(childStrategy)
    {
        ChildStrategy = childStrategy;
    }

    public override void Execute(T component, IRegionBuilder rb)
    {
        // The child runs first, so it still acts on the component before InhibitComponent is
        // called for it.
        ChildStrategy.Execute(component, rb);
        rb.InhibitComponent(component);
    }

    public override void Scale(double factor)
    {
        ChildStrategy.Scale(factor);
    }
}
