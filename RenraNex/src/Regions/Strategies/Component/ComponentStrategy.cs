/*
 * Base for strategies that act on one kind of DCEL component at a time. The sealed Execute(rb)
 * runs BeforeExecute, then the per-component Execute for each component that GetComponents yields,
 * then AfterExecute. Subclasses implement the per-component step and may override the hooks or
 * where components come from.
 */
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Serialization.Discriminated;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Component;
[JsonConverter(typeof(DiscriminatedConverter<IRegionStrategy>))]
public abstract class ComponentStrategy<T> : RegionStrategy, IComponentStrategy<T>
 where T : IDcelComponent
{
    public abstract void Execute(T component, IRegionBuilder rb);
    public virtual void BeforeExecute(IRegionBuilder rb) { }
    public virtual void AfterExecute(IRegionBuilder rb) { }

    /// <summary>
    /// Sealed so subclasses cannot skip or reorder the before, per-component and after steps.
    /// </summary>
    public sealed override void Execute(IRegionBuilder rb)
    {
        BeforeExecute(rb);
        var components = GetComponents(rb);
        foreach (var component in components)
        {
            Execute(component, rb);
        }
        AfterExecute(rb);
    }

    public virtual IEnumerable<T> GetComponents(IRegionBuilder rb)
    {
        return rb.GetAvailableComponents<T>();
    }
}
