using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders
{
    /// <summary>
    /// Common root of the member modifiers a member setup applies (axis, pre-build, post-add, post-build).
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IMemberModifier>))]
    public interface IMemberModifier : IScalable
    {
    }
}
