/*
 * Extends axes at their start, their end or both, by casting rays outward along the axis with a
 * configurable line strategy. AxisExtenderBase then joins the segments found to the axis or
 * subtracts them from it.
 */
using STUDIO.Core.CustomAttributes;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using RenraNex.Regions.Builders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(RayStrategyExtender), "RenraNex.Regions.Modifiers.RayStrategyExtender")]
    public class RayStrategyExtender : AxisExtenderBase
    {
        public IRayLineStrategy Strategy { get; set; }

        public bool AtStart { get; set; }

        public bool AtEnd { get; set; }

        public RayStrategyExtender(IRayLineStrategy strategy, bool atStart, bool atEnd)
        {
            Strategy = strategy;
            AtStart = atStart;
            AtEnd = atEnd;
        }

        public override IEnumerable<Line2d> GetExtensions(Line2d axis, PreBuildContext c)
        {
            // The direction is normalised once, so both rays share a unit direction.
            Vector2d dirNormalized = axis.Direction.Normalized();

            List<Line2d> totalResult = new List<Line2d>();

            if (AtStart)
            {
                // The start ray points backwards, so both rays look past the ends of the axis
                // instead of along it.
                Ray2d ray = new Ray2d(axis.PointA, dirNormalized.Reverse());
                totalResult.AddRange(GetRayResult(c.RegionBuilder, ray, Strategy));
            }

            if (AtEnd)
            {
                Ray2d ray = new Ray2d(axis.PointB, dirNormalized);
                totalResult.AddRange(GetRayResult(c.RegionBuilder, ray, Strategy));
            }

            return totalResult;
        }

        public override void Scale(double factor)
        {
        }
    }
}
