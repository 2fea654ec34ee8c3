using RenraNex.Projects;
using RenraNex.Recipes;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Serialization.Discriminated;
using System.Text.Json.Serialization;

namespace RenraNex.Regions
{
    /// <summary>
    /// One step of a recipe, run against a region builder; serialized with its concrete type name.
    /// </summary>
    [JsonConverter(typeof(DiscriminatedConverter<IRegionStrategy>))]
    public interface IRegionStrategy : IRenraNexAsset, IStrategy<IRegionBuilder>
    {
    }
}
