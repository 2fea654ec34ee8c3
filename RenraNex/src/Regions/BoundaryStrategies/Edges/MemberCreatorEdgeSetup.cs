/*
 * Edge setup that builds one member along a boundary edge with its MemberBuilder, optionally
 * stretched past concave corners. With ExtendConcave set, Evaluate casts a ray out of each concave
 * end of the edge. It runs those rays against the axes of the region's members, projected into the
 * region plane, and unions the resulting lines with the edge. The member gets a normal derived
 * from the edge direction, is added to region.Members, and its id is returned.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Intersect.Rays;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Serialization;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.BoundaryStrategies.Edges
{
    [Serializable]
    [JsonDerivedType(typeof(MemberCreatorEdgeSetup), "RenraNex.Regions.BoundaryStrategies.Edges.MemberCreatorEdgeSetup")]
    public class MemberCreatorEdgeSetup : EdgeSetup
    {
        public MemberBuilder MemberBuilder { get; set; } = new MemberBuilder();
        public bool ExtendConcave { get; set; }

        [JsonConstructor]
        public MemberCreatorEdgeSetup() : base(null) { }
        public MemberCreatorEdgeSetup(MemberBuilder memberBuilder, ICondition<IHalfEdge<Point2d, Line2d>> condition) : base(condition)
        {
            MemberBuilder = memberBuilder;
        }

        internal override EdgeSetupResult Evaluate(IHalfEdge<Point2d, Line2d> edge, Region region)
        {
            var result = new EdgeSetupResult();

            var line2d = edge.ToLine2d();

            if (ExtendConcave)
            {
                var rays = new List<Tuple<Ray2d, IRayLineStrategy>>();

                // The corner at the edge's origin is tested through the previous half-edge; a
                // concave start casts a ray from the origin against the edge direction.
                if (IsConcaveWithNext(edge.Prev))
                {
                    var ray = new Ray2d(
                        edge.Origin.Location,
                        edge.ToVector().Reverse());

                    rays.Add(new Tuple<Ray2d, IRayLineStrategy>(ray, new FirstPositive(true)));
                }

                if (IsConcaveWithNext(edge))
                {
                    var ray = new Ray2d(
                        edge.Destination.Location,
                        edge.ToVector());

                    rays.Add(new Tuple<Ray2d, IRayLineStrategy>(ray, new FirstPositive(true)));
                }

                AddRaysToLineCollection.Execute(GetRegionMemberAxes(region), rays, true, out List<Line2d> nonIntersecting);

                // Lines returned by the ray cast are unioned with the edge line, and the first
                // piece of the union replaces the edge; with none, the edge keeps its own extent.
                if (nonIntersecting.Any())
                {
                    nonIntersecting.Add(line2d);
                    line2d = Line2d.CreateBooleanUnion(nonIntersecting, line2d).First();
                }
            }

            var line3d = line2d.To3d(region.Plane);
            var member = MemberBuilder.Build(line3d);

            member.Normal = edge.ToVector().GetNormal().ToTriple(region.Plane).Normalized().Reverse();

            region.Members.Add(member);
            result.AddedMembers.Add(member.Id);

            return result;
        }

        /// <summary>
        /// A corner counts as concave when the angle from this half-edge's vector to the next one's
        /// exceeds π.
        /// </summary>
        private static bool IsConcaveWithNext(IHalfEdge<Point2d, Line2d> halfEdge)
        {
            return halfEdge.ToVector().AngleTo(halfEdge.Next.ToVector()) > Math.PI;
        }

        private List<Line2d> GetRegionMemberAxes(Region region)
        {
            List<Line2d> memberAxes = new();

            foreach(var member in region.GetAllMembers())
            {
                var axis3d = new Line(member.AnalyticalAxis.Start, member.AnalyticalAxis.End);
                memberAxes.Add(axis3d.To2d(region.Plane));
            }

            return memberAxes;
        }
    }
}
