/*
 * Axis initializer based on one half-edge of the region's subdivision. The axis is that edge's own
 * line, and the ray starts at the edge midpoint and points along the edge. InitializeAxis throws
 * if the builder's subdivision holds no half-edge with this edge's Id.
 */
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Collections.Generic;

namespace RenraNex.Regions.Pipeline.Members.AxisInitializers
{
    public class EdgeAxisInitializer : IAxisInitializer
    {
        public HalfEdge2d Edge { get; set; }

        public EdgeAxisInitializer(HalfEdge2d edge)
        {
            Edge = edge;
        }

        public IEnumerable<Line2d> InitializeAxis(IRegionBuilder rb)
        {
            if (!rb.PSub.HalfEdges.Contains(Edge.Id))
                throw new Exception($"Region PSub did not contain the provided halfedge.");

            return new[] { Edge.ToLine2d() };
        }

        public Ray2d ToRay()
        {
            var line = Edge.ToLine2d();
            return new Ray2d(line.PointAtParameter(0.5),Edge.ToVector().Normalized());
        }
    }
}
