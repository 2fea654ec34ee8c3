/*
 * Describes a scalable member modifier applied to the post-add context, and implementations are
 * serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders
{
    [JsonConverter(typeof(DiscriminatedConverter<IPostAddModifier>))]
    public interface IPostAddModifier :
        IMemberModifier,
        IScalable
    {
        void Apply(PostAddContext c);
    }
}
