/*
 * Produces 2D axis lines from a region builder and can express itself as a 2D ray.
 */
using STUDIO.Core.Geometry;
using System.Collections.Generic;

namespace RenraNex.Regions.Pipeline.Members.AxisInitializers
{
    public interface IAxisInitializer
    {
        IEnumerable<Line2d> InitializeAxis(IRegionBuilder rb);
        Ray2d ToRay();
    }
}
