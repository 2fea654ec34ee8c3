/*
 * Contract for producing a set of 2D axis lines from a region.
 */
using System.Collections.Generic;
using Line2d = STUDIO.Core.Geometry.Line2d;

namespace RenraNex.Regions.Builders
{
    public interface IAxisInitializer
    {
        IEnumerable<Line2d> InitializeAxis(Region region);
    }
}
