/*
 * Describes a punch type by a name and a fabrication name, both set only at initialization,
 * together with its face shapes, a length and a length domain.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Operations
{
    [JsonConverter(typeof(DiscriminatedConverter<IMachine1dPunchType>))]
    public interface IMachine1dPunchType : IScalable
    {
        string Name { get; init; }
        string FabricationName { get; init; }
        IReadOnlyList<IFeatureFaceShape> Shapes { get; }
        double GetLength();
        Domain GetLengthDomain();
    }
}
