/*
 * Pre-build modifier that inserts each member axis into the region's subdivision as edges, adding
 * only the parts of the axis that existing collinear half-edges do not already cover.
 * GetLinesToAdd computes those uncovered pieces. Apply passes them to an AddEdges operation and
 * then hands that operation to the region builder's UpdateExtents.
 */
using System;
using System.Collections.Generic;
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(AddAxisAsEdge), "RenraNex.Regions.Modifiers.AddAxisAsEdge")]
    public class AddAxisAsEdge : ModifierBase, IPreBuildModifier
    {
        public void Apply(PreBuildContext c)
        {
            List<Line2d> linesToAdd = GetLinesToAdd(c);
            var addEdges = new AddEdges(c.RegionBuilder.PSub, linesToAdd);
            c.RegionBuilder.UpdateExtents(addEdges);
        }

        List<Line2d> GetLinesToAdd(PreBuildContext c)
        {
            var pSub = c.RegionBuilder.PSub;
            var linesToAdd = new List<Line2d>();
            foreach (var axis in c.Axes)
            {
                // Half-edges collinear with the axis are subtracted from it, so stretches that are
                // already edges are not added a second time.
                var existingEdges = pSub.HalfEdges.Where(e => e.ToLine2d().IsColinearWith(axis));
                var diffLines = Line2d.CreateBooleanDifference(axis, existingEdges.Select(e => e.ToLine2d()));
                linesToAdd.AddRange(diffLines);
            }

            return linesToAdd;
        }
    }
}
