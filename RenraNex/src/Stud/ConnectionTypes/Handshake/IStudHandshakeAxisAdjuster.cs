using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Handshake
{
    /// <summary>
    /// Axis adjuster a stud handshake connection type applies to its members.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IStudHandshakeAxisAdjuster>))]
    public interface IStudHandshakeAxisAdjuster : IAxisAdjuster
    {
    }
}
