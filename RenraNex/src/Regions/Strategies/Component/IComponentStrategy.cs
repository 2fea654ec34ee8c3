/*
 * Describes a region strategy over one kind of component T, with an Execute per component, hooks
 * before and after, and a way to list components from the builder. It also carries the
 * builder-wide Execute from IStrategy and is serialized through the region strategy's converter.
 */
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Recipes;
using RenraNex.Regions.Pipeline;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Component
{

    [JsonConverter(typeof(DiscriminatedConverter<IRegionStrategy>))]
    public interface IComponentStrategy<T> :
        IRegionStrategy,
        IStrategy<IRegionBuilder>
        where T : IDcelComponent
    {
        void Execute(T component, IRegionBuilder rb);
        void BeforeExecute(IRegionBuilder rb);
        void AfterExecute(IRegionBuilder rb);
        IEnumerable<T> GetComponents(IRegionBuilder rb);
    }
}
