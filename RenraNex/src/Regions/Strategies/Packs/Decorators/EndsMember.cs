using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Discriminated;
using RenraNex.Projects;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Modifiers;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge;
using RenraNex.Regions.Utility;
using RenraNex.Utility;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Packs.Decorators
{
    /// <summary>
    /// Strategy that adds members to both the top and bottom of the member based on the outer ring halfedges that were not detected as colinear (which would indicate a wall intersection)
    /// Useful for drawing caps at the ends of padding bounds.
    /// </summary>
    [Serializable]
    [JsonDerivedType(typeof(EndsMember), "RenraNex.Regions.Strategies.Packs.Decorators.EndsMember")]
    public class EndsMember : PackEdgeMemberDecoratorBase
    {
        public EndsMember(IPack childPack, IEdgeStrategy strategy):
            base(childPack, strategy)
        { }

        /// <summary>
        /// The ends are the outer ring edges that are not on the colinear runs of either side, so
        /// the edge strategy draws only the caps.
        /// </summary>
        protected override IEnumerable<HalfEdge2d> GetHalfedges(PackFace packFace, IRegionBuilder rb)
        {
            return packFace.GetEnds();
        }
    }
}
