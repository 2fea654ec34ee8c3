using RenraNex.Regions.Strategies.Component;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face
{
    /// <summary>
    /// A region strategy that works face by face.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IFaceStrategy>))]
    public interface IFaceStrategy : IComponentStrategy<Face2d>
    {
    }
}
