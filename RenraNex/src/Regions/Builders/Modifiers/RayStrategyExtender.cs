/*
 * Axis extender that casts rays outward from one or both axis ends with a configurable strategy.
 * It returns the lines found so AxisExtender can union them with the axis or subtract them.
 */
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Builders.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(RayStrategyExtender), "RenraNex.Regions.Builders.Modifiers.RayStrategyExtender")]
    public class RayStrategyExtender : AxisExtender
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

        public override IEnumerable<Line2d> GetExtensions(PreBuildContext c)
        {
            // The direction is normalized once and reused for both rays.
            Vector2d dir = c.Axis.Direction.Normalized();
            List<Line2d> lines = [];
            if (AtStart)
            {
                // The start ray points away from PointB. For an axis from (0,0) to (4,0), it
                // leaves (0,0) toward (-1,0).
                Ray2d ray1 = new(c.Axis.PointA, dir.Reverse());
                lines.AddRange(GetRayResult(c.Region, ray1, Strategy));
            }
            if (AtEnd)
            {
                Ray2d ray2 = new(c.Axis.PointB, dir);
                lines.AddRange(GetRayResult(c.Region, ray2, Strategy));
            }
            return lines;
        }

        /// <summary>
        /// Empty, so Strategy is not scaled when this modifier is scaled.
        /// </summary>
        public override void Scale(double factor)
        {
        }
    }
}
