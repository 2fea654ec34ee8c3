/*
 * Region strategy contract with a Height, serialized through an interface JSON converter.
 */
using STUDIO.Core.Serialization;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Header
{
    [JsonConverter(typeof(InterfaceJsonConverter<IHeaderStrategy>))]
    public interface IHeaderStrategy : IRegionStrategy
    {
        double Height { get; set; }
    }
}
