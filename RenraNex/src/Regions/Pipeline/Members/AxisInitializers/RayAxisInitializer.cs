/*
 * Axis initializer that finds axes by casting a fixed ray into the region. InitializeAxis passes
 * the ray and line strategy to a new RayRegionIntersector, set up with the edge, axis and
 * face-filter options, and returns the lines it produces. ToRay returns the stored ray as it is.
 */
using RenraNex.Regions.Builders;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using System.Collections.Generic;

namespace RenraNex.Regions.Pipeline.Members.AxisInitializers
{
    public class RayAxisInitializer : IAxisInitializer
    {
        public Ray2d Ray { get; set; }
        public IRayLineStrategy LineStrategy { get; set; }
        public bool IntersectEdges { get; set; }
        public bool IntersectAxes { get; set; }
        public ICondition<Face2d> FaceFilter { get; set; }

        /// <summary>
        /// By default the ray intersects edges but not existing axes, and no face filter is
        /// applied.
        /// </summary>
        public RayAxisInitializer(Ray2d ray, IRayLineStrategy lineStrategy, bool intersectEdges = true, bool intersectAxes = false, ICondition<Face2d> faceFilter = null)
        {
            Ray = ray;
            LineStrategy = lineStrategy;
            IntersectEdges = intersectEdges;
            IntersectAxes = intersectAxes;
            FaceFilter = faceFilter;
        }

        public IEnumerable<Line2d> InitializeAxis(IRegionBuilder rb)
        {
            var rri = new RayRegionIntersector(rb, IntersectEdges, IntersectAxes, FaceFilter);
            return rri.Intersect(Ray, LineStrategy);
        }

        public Ray2d ToRay()
        {
            return Ray;
        }
    }
}
