/*
 * Extends an axis at the reflex corners of the edge that hosts it. GetExtensions takes the first
 * half-edge host found for the axis from the setup's normal and justifications. From each end of
 * that edge whose corner is reflex, it casts a ray with FirstPositive(true) and returns the
 * segments found, which AxisExtenderBase then combines with the axis.
 */
using STUDIO.Core.Geometry.Rays.LineStrategies;
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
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
    [JsonDerivedType(typeof(ConcaveExtender), "RenraNex.Regions.Modifiers.ConcaveExtender")]
    public class ConcaveExtender : AxisExtenderBase
    {
        public override IEnumerable<Line2d> GetExtensions(Line2d axis, PreBuildContext c)
        {
            Vector3d normal = c.MemberSetup.Normal;
            // Without a normal the axis gets no extensions, so Apply keeps it as it is.
            if (normal == null) return Array.Empty<Line2d>();

            HalfEdge2d hostEdge = HostFinder
                .FindHosts(axis, normal, c.MemberSetup.XJustification, c.MemberSetup.YJustification, c.RegionBuilder)
                .OfType<HalfEdge2d>()
                .FirstOrDefault();

            if (hostEdge == null) return Array.Empty<Line2d>();

            List<Line2d> result = new List<Line2d>();

            // The corner at this edge's start is tested through the previous edge, whose next edge
            // is this one.
            if (hostEdge.Prev.IsReflexWithNext())
            {
                Ray2d reflexRay = hostEdge.GetStartRay();
                result.AddRange(AxisExtenderBase.GetRayResult(c.RegionBuilder, reflexRay, new FirstPositive(true)));
            }

            if (hostEdge.IsReflexWithNext())
            {
                Ray2d reflexRay = hostEdge.GetEndRay();
                result.AddRange(AxisExtenderBase.GetRayResult(c.RegionBuilder, reflexRay, new FirstPositive(true)));
            }

            return result;
        }

        public override void Scale(double factor)
        {
        }
    }
}
