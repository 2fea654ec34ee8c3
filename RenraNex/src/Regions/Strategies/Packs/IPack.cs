/*
 * Describes a named pack with a height and a flag to inhibit the face, run on a pack face through
 * a region builder, and it is serialized through the discriminated converter.
 */
using STUDIO.Core.Serialization.Discriminated;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Pipeline;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs
{
    [JsonConverter(typeof(DiscriminatedConverter<IPack>))]
    public interface IPack : IScalable
    {
        string Name { get; set; }
        double Height { get; set; }
        bool InhibitFace { get; set; }
        void Execute(PackFace packFace, IRegionBuilder rb);
    }
}
