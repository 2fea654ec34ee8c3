/*
 * Produces the axis for a member from one half-edge of a region's subdivision. It rejects the edge
 * unless the region's extents hold its Id, and otherwise returns the edge as one line.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Miner.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Builders
{
    public class EdgeAxisInitializer : IAxisInitializer
    {
        public HalfEdge2d Edge { get; set; }
        public EdgeAxisInitializer(HalfEdge2d edge)
        {
            Edge = edge;
        }
        public IEnumerable<Line2d> InitializeAxis(Region region)
        {
            // The check goes by Id only, so an edge from another subdivision is refused even if
            // its geometry matches.
            if (!region.Extents.HalfEdges.Contains(Edge.Id))
            { 
                 throw new Exception("Region PSub did not contain the provided halfedge."); 
            } 
            return new[] { Edge.ToLine2d() }; 
        }
    }
}
