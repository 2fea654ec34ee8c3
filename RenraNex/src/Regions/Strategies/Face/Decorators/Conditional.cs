/*
 * Specializes the generic Conditional decorator to faces, pairing a child face strategy with a
 * face condition. Both arguments go unchanged to the base constructor.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using RenraNex.Regions.Strategies.Component.Decorators;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Subdivision;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Decorators
{
    [System.Serializable]
    [JsonDerivedType(typeof(Conditional), "RenraNex.Regions.Strategies.Face.Decorators.Conditional")]
    public class Conditional : Conditional<Face2d>, IFaceStrategy
    {
        public Conditional(IComponentStrategy<Face2d> childStrategy, ICondition<Face2d> condition) : base(childStrategy, condition)
        {
        }
    }
}
