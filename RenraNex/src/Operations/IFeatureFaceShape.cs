/*
 * Describes a scalable 2D shape placed on one profile face by index, with a justification and an
 * offset on that face, and it is serialized through the discriminated converter.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Operations
{
    [JsonConverter(typeof(DiscriminatedConverter<IFeatureFaceShape>))]
    public interface IFeatureFaceShape : IScalable
    {
        int FaceIndex { get; }
        double FaceJustification { get; }
        double FaceOffset { get; }
        IGeometry2d Shape { get; }
    }
}
