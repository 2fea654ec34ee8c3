/*
 * Describes a punch type that adds a vertical offset to the general punch type, and it is
 * serialized through its own discriminated converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types
{
    [JsonConverter(typeof(DiscriminatedConverter<IFlangeHolePunch>))]
    public interface IFlangeHolePunch : IMachine1dPunchType, IScalable
    {
        double VerticalOffset { get; }
    }
}
