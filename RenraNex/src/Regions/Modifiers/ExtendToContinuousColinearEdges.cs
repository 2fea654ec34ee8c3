/*
 * Replaces each axis with the union of the half-edges hosting it and every colinear edge
 * continuing from them. An axis therefore grows to cover a straight run of edges. Apply rebuilds
 * c.Axes from scratch.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using RenraNex.Regions.Pipeline;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(ExtendToContinuousColinearEdges), "RenraNex.Regions.Modifiers.ExtendToContinuousColinearEdges")]
    public class ExtendToContinuousColinearEdges : ModifierBase, IPreBuildModifier
    {
        public void Apply(PreBuildContext c)
        {
            List<Line2d> newAxes = new List<Line2d>();

            foreach (Line2d axis in c.Axes)
            {
                // An axis is kept only if a normal is set and at least one half-edge host is
                // found. Any other axis is dropped from the result instead of being passed
                // through.
                Vector3d normal = c.MemberSetup.Normal;
                if (normal != null)
                {
                    IEnumerable<HalfEdge2d> hosts = HostFinder.FindHosts(axis, normal, c.MemberSetup.XJustification, c.MemberSetup.YJustification, c.RegionBuilder).OfType<HalfEdge2d>();
                    if (hosts.Any())
                    {
                        // Distinct removes edges reached from more than one host before the union,
                        // and only the first line of the union is kept.
                        Line2d merged = Line2d.CreateBooleanUnion(hosts
                            .SelectMany(h => h.GetContinuousColinearHalfedges())
                            .Distinct()
                            .Select(e => e.ToLine2d()), null).First();

                        newAxes.Add(merged);
                    }
                }
            }

            c.Axes = newAxes;
        }
    }
}
