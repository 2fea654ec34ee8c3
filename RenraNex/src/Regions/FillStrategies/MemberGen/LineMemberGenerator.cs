/*
 * Builds a member axis from a 3D line. The line's endpoints are expressed in the region plane's
 * coordinates and their out-of-plane component is dropped. A ray is then cast from the start point
 * toward the end point through the region's subdivision, and the configured ray-line strategy
 * decides which line the intersection yields.
 */
using System;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using System.Text.Json.Serialization;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;

namespace RenraNex.Regions.FillStrategies.MemberGen
{
    [Serializable]
    [JsonDerivedType(typeof(LineMemberGenerator), "RenraNex.Regions.FillStrategies.MemberGen.LineMemberGenerator")]
    public class LineMemberGenerator : MemberGenerator
    {
        public Line GeneratorLine { get; set; }
        public IRayLineStrategy RayLineStrategy { get; set; }

        public LineMemberGenerator(Line generatorLine, IRayLineStrategy rayLineStrategy, Triple normal, Guid memberTypeId, int priority) : base(normal, memberTypeId, priority)
        {
            this.GeneratorLine = generatorLine;
            this.RayLineStrategy = rayLineStrategy;
        }

        internal override Line2d CreateAxis(Region region, Dcel<Point2d, Line2d> dcel)
        {
            var start = region.Plane.GetRelativeCoordinatesOf(this.GeneratorLine.Start);
            var startPoint = new Point2d(start.X, start.Y);
            var end = region.Plane.GetRelativeCoordinatesOf(this.GeneratorLine.End);
            var endPoint = new Point2d(end.X, end.Y);

            // The ray direction is end minus start and is not normalized. A null result passes up
            // to CreateMember, which then returns no member.
            return new RayPlanarSubdivisionIntersection(new Ray2d(startPoint, endPoint - startPoint), dcel).GetIntersectionLine(this.RayLineStrategy);
        }

        public override void Scale(double factor)
        {
            this.GeneratorLine.Scale(factor);
        }
    }
}
