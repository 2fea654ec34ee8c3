/*
 * Contract for a named pack with a height, executed against a pack face and region; scalable and
 * serialized through InterfaceJsonConverter.
 */
namespace RenraNex.Regions.Strategies.Face.Packs
{
    using STUDIO.Core.Serialization;
    using STUDIO.Core.Utility;
    using STUDIO.Core.Utility.Interfaces;
    using System.Text.Json.Serialization;

    [JsonConverter(typeof(InterfaceJsonConverter<IPack>))]
    public interface IPack : IScalable
    {
        string Name { get; set; }
        double Height { get; set; }

        void Execute(PackFace packFace, Region region);
    }
}
