/*
 * Pipeline edge strategy that puts a member on each free boundary half-edge and picks its type by
 * how steep the edge is. BeforeExecute registers both member types with the active project before
 * Execute uses them. GetComponents supplies the half-edges, and Execute skips any the builder
 * already marks as occupied.
 */
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Edge.Utilities;
using RenraNex.Regions.Utility;
using System.Collections.Generic;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.BoundaryStrategies
{
    [Serializable]
    [JsonDerivedType(typeof(SimilarityToLoadDirection), "RenraNex.Regions.BoundaryStrategies.SimilarityToLoadDirection")]
    public class SimilarityToLoadDirection : Strategies.Edge.EdgeStrategy
    {
        public bool OnlyOneMemberPerEdge { get; set; } = false;
        public double Threshold { get; set; }
        public Guid VerticalMemberTypeId { get; set; }
        public Guid HorizontalMemberTypeId { get; set; }

        [JsonConstructor]
        public SimilarityToLoadDirection() { }

        public SimilarityToLoadDirection(double threshold, Guid verticalMemberTypeId, Guid horizontalMemberTypeId)
        {
            Name = "SimilarityToLoadDirection";
            Threshold = threshold;
            VerticalMemberTypeId = verticalMemberTypeId;
            HorizontalMemberTypeId = horizontalMemberTypeId;
        }

        public override void BeforeExecute(IRegionBuilder rb)
        {
            AddMemberTypeToActiveProject(VerticalMemberTypeId);
            AddMemberTypeToActiveProject(HorizontalMemberTypeId);
        }

        public override IEnumerable<HalfEdge2d> GetComponents(IRegionBuilder rb)
        {
            // With OnlyOneMemberPerEdge set, the helper keeps one half-edge of each twin pair;
            // otherwise all available half-edges are returned.
            return OnlyOneMemberPerEdge ? EdgeStrategyHelpers.GetOneHalfEdgePerEdge(rb.GetAvailableHalfedges()) : rb.GetAvailableHalfedges();
        }

        /// <summary>
        /// One member on each boundary half-edge not already holding one, of the type its direction
        /// picks.
        /// </summary>
        public override void Execute(HalfEdge2d halfedge, IRegionBuilder rb)
        {
            if (rb.HalfedgeIsOccupied(halfedge.Id)) return;
            new MemberSetup { MemberTypeId = GetMemberTypeId(halfedge.ToLine2d()) }.BuildAndAdd(halfedge, rb);
        }

        protected Guid GetMemberTypeId(Line2d segment)
        {
            var wallDirection = segment.Direction.Normalized();
            // This is the absolute vertical component of the unit direction: 0 for a horizontal
            // edge, 1 for a vertical one. With Threshold 0.5, an edge along (1,1) gives 0.707 and
            // gets VerticalMemberTypeId, while one along (1,0) gives 0 and gets
            // HorizontalMemberTypeId; a value equal to Threshold also counts as vertical.
            var horizontalWallSimilarity = Math.Abs(wallDirection * new Vector2d(0, 1));

            if (horizontalWallSimilarity >= Threshold)
            {
                return VerticalMemberTypeId;
            }
            else
            {
                return HorizontalMemberTypeId;
            }
        }

        /// <summary>
        /// There is nothing to scale: Threshold is compared with a unit-vector component, not a
        /// length.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
