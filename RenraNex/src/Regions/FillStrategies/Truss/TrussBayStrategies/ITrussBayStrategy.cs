/*
 * Scalable contract that picks the diagonal line for a truss bay, serialized through an interface
 * JSON converter.
 */
using STUDIO.Core.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies
{
    [JsonConverter(typeof(InterfaceJsonConverter<ITrussBayStrategy>))]
    public interface ITrussBayStrategy : IScalable
    {
        Line2d GetDiagonal(TrussBay bay);
    }
}
