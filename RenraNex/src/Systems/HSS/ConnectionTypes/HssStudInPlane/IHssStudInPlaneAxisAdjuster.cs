using RenraNex.Connections.DetailGenerators;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Systems.HSS.ConnectionTypes.HssStudInPlane
{
    /// <summary>
    /// Axis adjuster an HSS-stud in-plane connection applies to its members.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IHssStudInPlaneAxisAdjuster>))]
    public interface IHssStudInPlaneAxisAdjuster : IAxisAdjuster
    {
    }
}
