/*
 * Adapts the generic Attributor component decorator to half-edges so it can be used where an
 * IEdgeStrategy is required.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.DataStructures.Attributes;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Component.Decorators;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge.Decorators
{
    /// <summary>
    /// The discriminator string lets polymorphic JSON serialization recognise this edge-specific
    /// subclass.
    /// </summary>
    [Serializable]
    [JsonDerivedType( typeof( Attributor ), "RenraNex.Regions.Strategies.Edge.Decorators.Attributor" )]
    public class Attributor : Component.Decorators.Attributor<HalfEdge2d>, IEdgeStrategy
    {
        public Attributor( Strategies.Component.IComponentStrategy<HalfEdge2d> childStrategy, List<ObjectAttribute> attributes ) : base( childStrategy, attributes )
        {
        }
    }
}
