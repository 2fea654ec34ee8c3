/*
 * Builds a member from a member setup on each selected half-edge of a region builder.
 * GetComponents chooses which available half-edges are visited, and Execute first skips any
 * half-edge the builder already reports as occupied, then builds and adds the member.
 */
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge.Utilities;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Edge
{
    [System.Serializable]
    [JsonDerivedType(typeof(MemberOnEdge), "RenraNex.Regions.Strategies.Edge.MemberOnEdge")]
    public class MemberOnEdge : EdgeStrategy
    {
        #region Properties
        public MemberSetup MemberSetup { get; set; } = new MemberSetup();
        /// <summary>
        /// When true, the available half-edges are filtered through a helper so each edge yields
        /// one half-edge; when false, every available half-edge is returned.
        /// </summary>
        public bool OneMemberPerEdge { get; set; } = true;
        #endregion

        /// <summary>
        /// Unlike the other constructor, this one does not assign Name.
        /// </summary>
        [JsonConstructor]
        public MemberOnEdge()
        {
        }

        public MemberOnEdge(MemberSetup memberSetup)
        {
            Name = "Member on Edge";
            MemberSetup = memberSetup;
        }

        public override IEnumerable<HalfEdge2d> GetComponents(IRegionBuilder rb)
        {
            return OneMemberPerEdge ? EdgeStrategyHelpers.GetOneHalfEdgePerEdge(rb.GetAvailableHalfedges()) : rb.GetAvailableHalfedges();
        }

        public override void Execute(HalfEdge2d halfedge, IRegionBuilder rb)
        {
            if (rb.HalfedgeIsOccupied(halfedge.Id))
            {
                return;
            }
            // No member modifiers are applied, so a fresh empty list is passed on each call.
            MemberSetup.BuildAndAdd(halfedge, rb, new List<RenraNex.Regions.Builders.IMemberModifier>());
        }

        /// <summary>
        /// Scaling leaves this strategy unchanged, MemberSetup included.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
