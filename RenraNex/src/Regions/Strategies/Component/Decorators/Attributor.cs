/*
 * Decorator that appends a Duplicate() of each configured attribute to a component and then runs
 * the wrapped strategy on it. The attributes are therefore already on the component when the child
 * executes.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Component.Decorators;
public abstract class Attributor<T> : ComponentStrategyDecoratorBase<T> where T : IDcelComponent
{
    public List<ObjectAttribute> Attributes { get; set; }
    public Attributor(IComponentStrategy<T> childStrategy, List<ObjectAttribute> attributes) : base(childStrategy)
    {
        Attributes = attributes;
    }

    public override void Execute(T component, IRegionBuilder rb)
    {
        component.Attributes.AddRange(Attributes.Select(a => a.Duplicate()));
        ChildStrategy.Execute(component, rb);
    }

    /// <summary>
    /// Only the child is scaled; the configured attributes are left as they are.
    /// </summary>
    public override void Scale(double factor)
    {
        ChildStrategy.Scale(factor);
    }
}
