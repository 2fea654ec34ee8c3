/*
 * Describes a scalable member modifier applied to the pre-build context, and implementations are
 * serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders
{
    [JsonConverter(typeof(DiscriminatedConverter<IPreBuildModifier>))]
    public interface IPreBuildModifier :
        IMemberModifier,
        IScalable
    {
        void Apply(PreBuildContext c);
    }
}
