/*
 * Describes a punch type that adds a sequence of web offsets to the general punch type, and it is
 * serialized through its own discriminated converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Operations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Stud.Operations.Types
{
    [JsonConverter(typeof(DiscriminatedConverter<IOffsetWebHolesPunch>))]
    public interface IOffsetWebHolesPunch : IMachine1dPunchType, IScalable
    {
        IEnumerable<double> Offsets { get; }
    }
}
