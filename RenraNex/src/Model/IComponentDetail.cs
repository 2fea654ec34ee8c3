/*
 * Describes a scalable step run on one component. Because the interface is generic, it is
 * serialized through a converter factory rather than a single converter type.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Model
{
    [JsonConverter(typeof(DiscriminatedConverterFactory))]
    public interface IComponentDetail<TComponent> :
        IScalable
        where TComponent : IComponent
    {
        void Execute(TComponent component);
    }
}
