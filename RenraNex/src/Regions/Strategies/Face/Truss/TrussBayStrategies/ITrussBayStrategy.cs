/*
 * Chooses a truss bay's diagonal as a 2D line, and it is scalable and serialized through the
 * discriminated converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies
{
    [JsonConverter(typeof(DiscriminatedConverter<ITrussBayStrategy>))]
    public interface ITrussBayStrategy : IScalable
    {
        Line2d GetDiagonal(TrussBay bay);
    }
}
