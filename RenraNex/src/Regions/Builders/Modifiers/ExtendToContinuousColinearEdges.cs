/*
 * Pre-build modifier that widens the axis to cover every half-edge continuing colinearly from the
 * current hosts. The union of those half-edges becomes the axis, and the half-edges themselves
 * become the new hosts.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(ExtendToContinuousColinearEdges), "RenraNex.Regions.Builders.Modifiers.ExtendToContinuousColinearEdges")]
    public class ExtendToContinuousColinearEdges : ModifierBase, IPreBuildModifier
    {
        public void Apply(PreBuildContext c)
        { 
            IEnumerable<HalfEdge2d> hosts = c.Hosts.OfType<HalfEdge2d>();
            // With no half-edge host, the axis and hosts stay as they are.
            if (!hosts.Any()) return;

            IEnumerable<HalfEdge2d> extension = hosts
                .SelectMany(h => h.GetContinuousColinearHalfedges())
                .Distinct();

            Line2d? final = Line2d.CreateBooleanUnion(extension.Select(e => e.ToLine2d()), null).First();

            c.Axis = final;

            c.Hosts = [.. extension];
        }
    }
}
