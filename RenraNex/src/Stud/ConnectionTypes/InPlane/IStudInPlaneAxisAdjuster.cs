using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.ConnectionTypes.InPlane
{
    /// <summary>
    /// Axis adjuster a stud in-plane connection type applies to its members.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IStudInPlaneAxisAdjuster>))]
    public interface IStudInPlaneAxisAdjuster : IAxisAdjuster
    {
    }
}
