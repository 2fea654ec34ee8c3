using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.Extendable.AxisAdjusters
{
    /// <summary>
    /// Axis adjuster a stud extendable connection type applies to its members.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IStudExtendableAxisAdjuster>))]
    public interface IStudExtendableAxisAdjuster : IAxisAdjuster
    {
    }
}
