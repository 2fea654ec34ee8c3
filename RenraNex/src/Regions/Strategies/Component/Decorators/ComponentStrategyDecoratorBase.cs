/*
 * Base for component-strategy decorators: it wraps a child strategy and forwards BeforeExecute,
 * AfterExecute, GetComponents and Scale to it. The inherited sealed Execute(rb) then iterates the
 * child's components and calls the decorator's own per-component Execute, where subclasses add
 * their behavior around the child.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using System.Collections.Generic;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Strategies.Component.Decorators;
public abstract class ComponentStrategyDecoratorBase<T> : ComponentStrategy<T>
    where T : IDcelComponent
{
    public IComponentStrategy<T> ChildStrategy { get; set; }
    public ComponentStrategyDecoratorBase(IComponentStrategy<T> childStrategy)
    {
        ChildStrategy = childStrategy;
    }

    public override void BeforeExecute(IRegionBuilder rb)
    {
        ChildStrategy.BeforeExecute(rb);
    }
    public override void AfterExecute(IRegionBuilder rb)
    {
        ChildStrategy.AfterExecute(rb);
    }
    /// <summary>
    /// Component selection comes from the child unless a subclass overrides this, so a decorator
    /// works on the same set the wrapped strategy would.
    /// </summary>
    public override IEnumerable<T> GetComponents(IRegionBuilder rb)
    {
        return ChildStrategy.GetComponents(rb);
    }
    public override void Scale(double factor)
    {
        ChildStrategy.Scale(factor);
    }
}
