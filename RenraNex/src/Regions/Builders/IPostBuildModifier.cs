/*
 * Describes a scalable member modifier applied to the post-build context, and implementations are
 * serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders
{
    [JsonConverter(typeof(DiscriminatedConverter<IPostBuildModifier>))]
    public interface IPostBuildModifier :
        IMemberModifier,
        IScalable
    {
        void Apply(PostBuildContext c);
    }
}
