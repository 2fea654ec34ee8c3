using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Systems.Strut.ConnectionTypes.PlateConnections
{
    /// <summary>
    /// Axis adjuster a strut plate connection type applies to its members.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IStrutPlateConnectionAxisAdjuster>))]
    public interface IStrutPlateConnectionAxisAdjuster : IAxisAdjuster
    {
    }
}
