/*
 * Extends the region's extent subdivision with the parts of the axis that no existing edge already
 * covers. Apply first subtracts colinear extent half-edges from the axis and adds only the
 * leftover pieces as edges. It then records which half-edges existed before the update, so that
 * GetNewHosts can add just the fresh colinear half-edges to the hosts.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(AddAxisAsEdge), "RenraNex.Regions.Builders.Modifiers.AddAxisAsEdge")]
    public class AddAxisAsEdge : ModifierBase, IPreBuildModifier
    {
        public void Apply(PreBuildContext c)
        {
            IEnumerable<HalfEdge2d> overlapping = c.Region.Extents.HalfEdges.Where(e => e.ToLine2d().IsColinearWith(c.Axis));
            List<Line2d> lines = Line2d.CreateBooleanDifference(c.Axis, overlapping.Select(e => e.ToLine2d()));
            // When colinear edges already cover the whole axis, there is nothing to add, and the
            // extents and hosts are left as they are.
            if (lines.Count == 0) return;

            // The ids are taken before UpdateExtents runs. Afterwards, any colinear half-edge
            // whose id is missing from this set counts as new.
            HashSet<Guid> existingHalfEdgeIds = new(c.Region.Extents.HalfEdges.Select(e => e.Id));

            // Edge creation may re-split overlapping edges into multiple pieces
            AddEdges addEdges = new(c.Region.Extents, lines);
            c.Region.UpdateExtents(addEdges);

            // Keep the current hosts and add the halfedges created by this edge addition (exclude pre-existing ones)
            c.Hosts = GetNewHosts(c, existingHalfEdgeIds);
        }

        // Pre-select new halfedges that lie along the axis with direction matching the host direction
        private List<IDcelComponent> GetNewHosts(PreBuildContext c, HashSet<Guid> existingHalfEdgeIds)
        {
            IEnumerable<HalfEdge2d> hosts = c.Hosts.OfType<HalfEdge2d>();
            var newHalfEdges = c.Region.Extents.HalfEdges
                .Where(e => !existingHalfEdgeIds.Contains(e.Id) && e.ToLine2d().IsColinearWith(c.Axis))
                .ToList();
            // Without a half-edge host, the axis direction decides.
            Vector2d hostDirection = hosts.FirstOrDefault()?.ToLine2d().Direction ?? c.Axis.Direction;
            IEnumerable<HalfEdge2d> newHosts = newHalfEdges
                .Where(e => e.ToLine2d().Direction.Dot(hostDirection) > 0);
            List<IDcelComponent> components = [];
            components.AddRange(hosts);
            components.AddRange(newHosts);
            return components;
        }
    }
}
