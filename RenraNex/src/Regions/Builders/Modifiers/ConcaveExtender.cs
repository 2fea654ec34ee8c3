/*
 * Axis extender that grows the axis from reflex corners at the two ends of its first half-edge
 * host. A ray is cast from the anchor's start when the corner it makes with Prev is reflex, and
 * from its end when the corner with the next edge is reflex, using FirstPositive. Without a
 * half-edge host it returns no lines, so the axis stays unchanged.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(ConcaveExtender), "RenraNex.Regions.Builders.Modifiers.ConcaveExtender")]
    public class ConcaveExtender : AxisExtender
    {
        public override IEnumerable<Line2d> GetExtensions(PreBuildContext c)
        {
            IEnumerable<STUDIO.Core.Geometry.Subdivision.HalfEdge2d> hosts = c.Hosts.OfType<STUDIO.Core.Geometry.Subdivision.HalfEdge2d>();
            var anchor = hosts.FirstOrDefault();
            if (anchor == null) return [];
            List<Line2d> lines = [];
            if (anchor.Prev.IsReflexWithNext())
            {
                Ray2d startRay = anchor.GetStartRay();
                lines.AddRange(GetRayResult(c.Region, startRay, new FirstPositive(true)));
            }
            if (anchor.IsReflexWithNext())
            {
                Ray2d endRay = anchor.GetEndRay();
                lines.AddRange(GetRayResult(c.Region, endRay, new FirstPositive(true)));
            }
            return lines;
        }

        /// <summary>
        /// Left empty, so scaling has no effect on this extender.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
