/*
 * Adapts the generic Conditional component decorator to half-edges so it can serve as an
 * IEdgeStrategy, with all behaviour left to the base class.
 */
using System;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge.Decorators
{
    [Serializable]
    [JsonDerivedType( typeof( Conditional ), "RenraNex.Regions.Strategies.Edge.Decorators.Conditional" )]
    public class Conditional : Component.Decorators.Conditional<HalfEdge2d>, IEdgeStrategy
    {
        /// <summary>
        /// The condition must test HalfEdge2d values, matching the child strategy's element type.
        /// </summary>
        public Conditional( Strategies.Component.IComponentStrategy<HalfEdge2d> childStrategy, ICondition<HalfEdge2d> condition ) : base( childStrategy, condition )
        {
        }
    }
}
