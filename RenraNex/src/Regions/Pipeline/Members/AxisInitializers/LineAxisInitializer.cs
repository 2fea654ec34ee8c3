/*
 * Axis initializer for a fixed line. The axis is the line itself, whatever the region builder
 * holds, and the ray runs from the line's midpoint along its direction.
 */
using RenraNex.Regions.Builders;
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Regions.Pipeline.Members.AxisInitializers
{
    public class LineAxisInitializer : IAxisInitializer
    {
        public Line2d Line { get; set; }

        public LineAxisInitializer(Line2d line)
        {
            Line = line;
        }

        public IEnumerable<Line2d> InitializeAxis(IRegionBuilder rb) => new[] { Line };

        public Ray2d ToRay()
        {
            return new Ray2d(Line.PointAtParameter(0.5), Line.Direction.Normalized());
        }
    }
}
