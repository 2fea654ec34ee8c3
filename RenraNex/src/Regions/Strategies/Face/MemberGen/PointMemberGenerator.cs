/*
 * Produces the ray for a single member. The ray starts at Point, expressed in the region plane's
 * 2D coordinates, and runs along Direction.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using RenraNex.Regions.Utility;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.MemberGen
{
    [Serializable]
    [JsonDerivedType(typeof(PointMemberGenerator), "RenraNex.Regions.Strategies.Face.MemberGen.PointMemberGenerator")]
    public class PointMemberGenerator : MemberGenerator
    {
        public Point3d Point { get; set; }
        public Vector2d Direction { get; set; }

        public PointMemberGenerator(Point3d point, IRayLineStrategy rayLineStrategy, MemberSetup memberSetup)
            : base(memberSetup, rayLineStrategy)
        {
            Point = point;
        }

        public override void Scale(double factor)
        {
            // Only the spring point is scaled; the direction is unaffected.
            Point.Transform(Transform.CreateScale(factor));
        }

        public override Ray2d CreateRay(Region region)
        {
            var coordinates = region.Plane.GetRelativeCoordinatesOf(Point);
            Point2d springPoint = new(coordinates.X, coordinates.Y);
            // The constructor never sets Direction, so unless it is assigned later the ray runs
            // along the plane's local Y axis, (0, 1).
            Vector2d direction = Direction is null ? new Vector2d(0, 1) : Direction;
            return new Ray2d(springPoint, direction);
        }
    }
}
