/*
 * Specializes the generic Inhibitor decorator to faces so it can serve as a face strategy. Its one
 * child face strategy goes unchanged to the base constructor.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using RenraNex.Regions.Strategies.Component.Decorators;
using STUDIO.Core.Geometry.Subdivision;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Decorators
{
    [System.Serializable]
    [JsonDerivedType(typeof(Inhibitor), "RenraNex.Regions.Strategies.Face.Decorators.Inhibitor")]
    public class Inhibitor : Inhibitor<Face2d>, IFaceStrategy
    {
        public Inhibitor(IComponentStrategy<Face2d> childStrategy) : base(childStrategy)
        {
        }
    }
}
