/*
 * Returns the stored line as the only axis, whatever region is passed.
 */
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Regions.Builders
{
    public class LineAxisInitializer : IAxisInitializer
    {
        public Line2d Line { get; set; }
        public LineAxisInitializer(Line2d line)
        {
            Line = line;
        }
        public IEnumerable<Line2d> InitializeAxis(Region region) => new[] { Line };
    }
}
