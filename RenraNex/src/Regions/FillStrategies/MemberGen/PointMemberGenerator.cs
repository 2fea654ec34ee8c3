/*
 * Builds a member axis by casting a ray through the region's subdivision. The ray starts at a 3D
 * point that is expressed in the region plane's coordinates with its out-of-plane component
 * dropped. The configured ray-line strategy picks the resulting line.
 */
using System;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;
using RenraNex.Members;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;

namespace RenraNex.Regions.FillStrategies.MemberGen
{
    [Serializable]
    [JsonDerivedType(typeof(PointMemberGenerator), "RenraNex.Regions.FillStrategies.MemberGen.PointMemberGenerator")]
    public class PointMemberGenerator : MemberGenerator
    {
        public Triple Point { get; set; }
        /// <summary>
        /// The constructor does not set this. While it is null, CreateAxis casts along the plane's
        /// +Y axis, as (0, 1).
        /// </summary>
        public Vector2d Direction { get; set; }
        public IRayLineStrategy RayLineStrategy { get; set; }

        public PointMemberGenerator(Triple point, IRayLineStrategy rayLineStrategy, Triple normal, Guid memberTypeId, int priority):base(normal, memberTypeId, priority)
        {
            this.Point = point;
            this.RayLineStrategy = rayLineStrategy;
        }

        public override void Scale(double factor)
        {
            // Only Point is transformed, because Direction is a direction and is left as it is.
            this.Point.Transform(Transform.CreateScale(factor));
        }

        internal override Line2d CreateAxis(Region region, Dcel<Point2d, Line2d> dcel)
        {

            var start = region.Plane.GetRelativeCoordinatesOf(this.Point);
            var point = new Point2d(start.X, start.Y);
            var direction = this.Direction ?? new Vector2d(0, 1);
            return new RayPlanarSubdivisionIntersection(new Ray2d(point, direction), dcel).GetIntersectionLine(this.RayLineStrategy);
        }
    }
}
