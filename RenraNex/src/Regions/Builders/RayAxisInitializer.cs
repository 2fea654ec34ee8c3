/*
 * Produces member axes by casting one ray through a region. It keeps the lines from the faces the
 * region still reports as available.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using RenraNex.Regions.Utility;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Regions.Builders
{
    public class RayAxisInitializer : IAxisInitializer
    {
        public Ray2d Ray { get; set; }
        public IRayLineStrategy LineStrategy { get; set; }
        public bool IntersectEdges { get; set; }
        public bool IntersectAxes { get; set; }

        public RayAxisInitializer(Ray2d ray, IRayLineStrategy lineStrategy, bool intersectEdges, bool intersectAxes) 
        { 
            Ray = ray; LineStrategy = lineStrategy; IntersectEdges = intersectEdges; IntersectAxes = intersectAxes;
        }

        public IEnumerable<Line2d> InitializeAxis(Region region)
        {
            // The two flags go straight to the intersector and decide which region features the
            // ray is tested against.
            var intersector = new RayRegionIntersector(region, IntersectEdges, IntersectAxes);
            var results = intersector.AddRay(Ray, LineStrategy);
            // Faces missing from GetAvailableFaces lose their lines. If no hit lands on an
            // available face, the sequence is empty and no member is built.
            var validFaceIds = region.GetAvailableFaces().Select(f => f.Id).ToHashSet();
            // Each result is keyed by face Id, and one face may add several lines through
            // FaceLines.
            return results.Where(r => validFaceIds.Contains(r.Key)).SelectMany(r => r.Value.FaceLines); 
        }
    }
}
