/*
 * Specializes the generic Attributor decorator to faces so it can serve as a face strategy. The
 * constructor passes the child face strategy and the attribute list unchanged to the base.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component;
using RenraNex.Regions.Strategies.Component.Decorators;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.DataStructures.Attributes;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Decorators
{
    [System.Serializable]
    [JsonDerivedType(typeof(Attributor), "RenraNex.Regions.Strategies.Face.Decorators.Attributor")]
    public class Attributor : Attributor<Face2d>, IFaceStrategy
    {
        public Attributor(IComponentStrategy<Face2d> childStrategy, List<ObjectAttribute> attributes) : base(childStrategy, attributes)
        {

        }
    }
}
