/*
 * Adds framing around a wall opening's concave corners. For each corner pair whose more vertical
 * edge lies within JambThreshold degrees of vertical, Evaluate adds an optional jack member, jamb
 * members clipped to the region extents, and backing rays. It also adds one header ray per
 * horizontal edge that points toward +x. The rays are collected as jack, then backing, then header
 * rays, and header edges are mapped to a recipe that runs HeaderStrategy. Member sizes are read
 * from the active project's member types, so JackMemberTypeId and JambMemberTypeId must exist
 * there whenever they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Projects;
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Intersect;
using STUDIO.Core.Geometry.Intersect.Rays.RayLineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Helpers;
using STUDIO.Core.Mathematics;
using RenraNex.Members;
using RenraNex.Regions.FillStrategies.Header;
using RenraNex.Regions.Utility;
using Guid = System.Guid;

namespace RenraNex.Regions.DivideStrategies.Openings
{
    [Serializable]
    [JsonDerivedType(typeof(JambsAndHeadersOpeningSetup), "RenraNex.Regions.DivideStrategies.Openings.JambsAndHeadersOpeningSetup")]
    public class JambsAndHeadersOpeningSetup : OpeningSetup
    {
        public IHeaderStrategy? HeaderStrategy { get; set; }
        /// <summary>
        /// Guid.Empty turns off both the jack member and the jack ray, and it also decides which
        /// backing strategy is used.
        /// </summary>
        public Guid JackMemberTypeId { get; set; }
        /// <summary>
        /// Given in degrees and converted to radians in ShouldCreateJamb.
        /// </summary>
        public double JambThreshold { get; set; } = 30;
        public Guid JambMemberTypeId { get; set; }
        /// <summary>
        /// Zero adds no jamb members, one adds a single jamb, and two or more also add an offset
        /// backing ray and an empty recipe for the jamb edge.
        /// </summary>
        public int JambCount { get; set; }

        /// <summary>
        /// Serialization constructor; it passes a null condition to the base.
        /// </summary>
        [JsonConstructor]
        public JambsAndHeadersOpeningSetup() : base(null)
        {
        }

        public JambsAndHeadersOpeningSetup(ICondition<HalfEdgeList<Point2d, Line2d>> condition) : base(condition)
        {
        }

        /// <summary>
        /// Each element of GetIncidentConcaveEdges is treated as a two-edge pair that meets at the
        /// vertex given by GetVertex. The helpers split each pair into its more horizontal (header)
        /// edge and its more vertical (jamb) edge. The result holds rays for the caller to cut
        /// along, members to add, and per-edge face recipes.
        /// </summary>
        internal override OpeningSetupResult Evaluate(PSubCavity pSubCavity, Region region)
        {
            var results = new OpeningSetupResult();
            var incidentHalfEdges = pSubCavity.GetIncidentConcaveEdges();
            // Uses the unnormalised vector, so a longer vertical edge sorts ahead of a shorter one
            // at the same angle.
            var orderedIncidentHalfEdges = incidentHalfEdges.OrderByDescending(h => Math.Abs(GetVerticalHalfEdge(h).ToVector() * new Vector2d(0, 1)));
            // Keeps a header edge shared by two corners from getting a second ray or recipe entry.
            var headerFaceIncidentIds = new HashSet<Guid>();
            var rays = new List<Tuple<Ray2d, IRayLineStrategy>>();
            var headerRays = new List<Tuple<Ray2d, IRayLineStrategy>>();
            var backingRays = new List<Tuple<Ray2d, IRayLineStrategy>>();
            foreach (var incidentHalfEdge in orderedIncidentHalfEdges)
            {
                var jambHalfedge = GetVerticalHalfEdge(incidentHalfEdge);
                var headerHalfEdge = GetHorizontalHalfEdge(incidentHalfEdge);

                if (!ShouldCreateJamb(jambHalfedge)) continue;

                var meetPoint = GetVertex(incidentHalfEdge);
                if (JackMemberTypeId != Guid.Empty)
                {
                    // Stretches the member height to fit the corner angle: at a right angle the
                    // cosine of zero is 1, so a height of 1.5 stays 1.5, and at a 60° corner it
                    // becomes 1.5 / cos(−30°) ≈ 1.73.
                    var jackHeight = RenraNexProject.ActiveProject.MemberTypes[JackMemberTypeId].Height / Math.Cos(GetVector(incidentHalfEdge.Last()).AngleTo(GetVector(incidentHalfEdge.First())) - Math.PI/2);
                    var inVector = GetInVector(incidentHalfEdge, headerHalfEdge.Id).Normalized() * jackHeight;
                    var jackRay = new Ray2d(meetPoint, inVector);
                    rays.Add(new Tuple<Ray2d, IRayLineStrategy>(jackRay, new FixedLength(jackHeight, false)));
                    // Later backing and jamb rays start from the inner end of the jack instead of
                    // the corner vertex.
                    meetPoint += inVector;
                    var jackMember = new Member(jambHalfedge.ToLine2d().To3d(region.Plane),
                        "")
                    {
                        MemberTypeId = JackMemberTypeId,
                        Normal = jambHalfedge.ToVector().GetNormal().ToTriple(region.Plane).Normalized().Reverse()
                    };
                    results.MembersToAdd.Add(jackMember);
                    
                }

                IRayLineStrategy backingRayLineStrategy;
                // SpanOrigin is used only when there is no jack and at most one jamb, so the ray
                // starts at the corner itself; otherwise FirstPositive is used.
                if (JackMemberTypeId == Guid.Empty && JambCount < 2)
                {
                    backingRayLineStrategy = new SpanOrigin();
                }
                else
                {
                    backingRayLineStrategy = new FirstPositive(true);
                }
                
                var jambFaceRay = new Ray2d(meetPoint, GetInVector(incidentHalfEdge, jambHalfedge.Id));
                backingRays.Add(new Tuple<Ray2d, IRayLineStrategy>(jambFaceRay, backingRayLineStrategy));

                if (JambCount > 1)
                {
                    var jambMemberType = RenraNexProject.ActiveProject.MemberTypes[JambMemberTypeId];
                    // Sits behind the last jamb: with JambCount 3 and a height of 1.5, the ray is
                    // offset by −3.
                    var backingRay2 = new Ray2d(meetPoint, jambHalfedge.ToVector())
                        .Offset(-1 * (JambCount - 1) * jambMemberType.Height);
                    backingRays.Add(new Tuple<Ray2d, IRayLineStrategy>(backingRay2, new SpanOrigin()));
                }

                if (HeaderStrategy != null && ShouldCreateHeader(headerHalfEdge) && !headerFaceIncidentIds.Contains(headerHalfEdge.Id))
                {
                    // The Height dereference relies on the HeaderStrategy null check in this
                    // condition.
                    var headerRay = CreateHeaderRay(headerHalfEdge);
                    headerRays.Add(new Tuple<Ray2d, IRayLineStrategy>(headerRay, new SpanOrigin()));
                    headerFaceIncidentIds.Add(headerHalfEdge.Id);
                }

                if (JambCount > 0)
                {
                    var jambMemberType = RenraNexProject.ActiveProject.MemberTypes[JambMemberTypeId];
                    var dir = jambHalfedge.ToVector();
                    var ray = new Ray2d(meetPoint, dir);
                    for (int i = 0; i < JambCount; i++)
                    {
                        // The i-th jamb is shifted by i member heights (0, −h, −2h …), so adjacent
                        // jambs sit side by side.
                        var offseted = ray.Duplicate().Offset(-jambMemberType.Height * i);
                        var line = new RayPlanarSubdivisionIntersection(offseted, (Dcel<Point2d, Line2d>)region.Extents)
                            .GetIntersectionLine(new SpanOrigin());

                        // A ray that misses the extents adds no member, so fewer than JambCount
                        // members can be produced.
                        if (line != null)
                        {
                            var member = new Member(line.To3d(region.Plane), "")
                            {
                                MemberTypeId = JambMemberTypeId,
                                Normal = line.Direction.GetNormal().ToTriple(region.Plane).Normalized().Reverse()
                            };

                            results.MembersToAdd.Add(member);
                        }
                    }
                }
                
                if (JambCount > 1 && !results.IncidentHalfEdgeToFaceRecipeMap.ContainsKey(jambHalfedge.Id))
                {
                    results.IncidentHalfEdgeToFaceRecipeMap.Add(jambHalfedge.Id, new Recipe());
                }
            }

            // Rays are added in groups, not per corner: all jack rays, then all backing rays, then
            // all header rays.
            results.Rays.AddRange(rays);
            results.Rays.AddRange(backingRays);
            results.Rays.AddRange(headerRays);
            if (HeaderStrategy != null)
            {
                var headerRecipe = new Recipe(new List<IRegionStrategy> { HeaderStrategy })
                {
                    LengthUnits = RenraNexProject.ActiveProject.LengthUnits
                };
                foreach (var id in headerFaceIncidentIds)
                {
                    results.IncidentHalfEdgeToFaceRecipeMap.Add(id, headerRecipe);
                    
                    // Only a BoxHeader also marks its face as independent.
                    if (HeaderStrategy is BoxHeader)
                    {
                        results.IncidentHalfEdgeToIndependentFace.Add(id);
                    }
                }
            }
            return results;
        }

        private static Vector2d GetVector(IHalfEdge<Point2d, Line2d> halfedge)
        {
            return halfedge.ToVector();
        }

        private Ray2d CreateHeaderRay(IHalfEdge<Point2d, Line2d> halfedge)
        {
            // Starts from the midpoint of the header edge and is offset by −Height, which yields a
            // ray parallel to the header at header depth.
            var origin = halfedge.ToLine2d().PointAtParameter(0.5);
            var direction = halfedge.ToVector();
            var offsetRay = new Ray2d(origin, direction);
            return offsetRay.Offset(-HeaderStrategy.Height);
        }

        private bool ShouldCreateJamb(IHalfEdge<Point2d, Line2d> halfedge)
        {
            // Adding π and taking the remainder folds direction away, so an edge pointing down
            // scores the same as one pointing up: an AngleTo of π gives (2π) % π = 0.
            var angle = (halfedge.ToVector().AngleTo(new Vector2d(0,1)) + Math.PI) % Math.PI;
            return angle <= JambThreshold * Math.PI / 180;
        }

        private static bool ShouldCreateHeader(IHalfEdge<Point2d, Line2d> halfedge)
        {
            // Only edges with a positive x component qualify, so just one of the two
            // opposite-running horizontal edges gets a header.
            return halfedge.ToVector().Dot(new Vector2d(1,0)) > 0;
        }

        private static IHalfEdge<Point2d, Line2d> GetHorizontalHalfEdge(
            HalfEdgeList<Point2d, Line2d> pair)
        {
            return SortHorizontalToVertical(pair).First();
        }

        #region Utility
        private static IHalfEdge<Point2d, Line2d> GetVerticalHalfEdge(HalfEdgeList<Point2d, Line2d> pair)
        {
            return SortHorizontalToVertical(pair).Last();
        }

        private static Point2d GetVertex(HalfEdgeList<Point2d, Line2d> pair)
        {
            return pair.Last().Origin.Location;
        }

        /// <summary>
        /// The first edge is reversed and the last is kept as is, and both are returned at unit
        /// length. An id that matches neither edge throws.
        /// </summary>
        private static Vector2d GetOutVector(HalfEdgeList<Point2d, Line2d> pair, Guid halfEdgeId)
        {
            if (pair.First().Id == halfEdgeId) return pair.First().ToVector().Reverse().Normalized();
            if (pair.Last().Id == halfEdgeId) return pair.Last().ToVector().Normalized();
            throw new ArgumentOutOfRangeException(nameof(pair));
        }

        private static Vector2d GetInVector(HalfEdgeList<Point2d, Line2d> pair, Guid halfEdgeId)
        {
            return GetOutVector(pair, halfEdgeId).Reverse();
        }

        private static List<IHalfEdge<Point2d, Line2d>> SortHorizontalToVertical(
            HalfEdgeList<Point2d, Line2d> pair)
        {
            var list = new List<IHalfEdge<Point2d, Line2d>>();
            // Ascending order by how vertical an edge is, so the first element is the more
            // horizontal edge. OrderBy is stable, so ties keep their order in the pair.
            list.AddRange(pair.OrderBy(v =>
                Math.Abs(v.ToVector().Normalized().Dot(new Vector2d(0, 1)))));
            return list;
        }
        #endregion

        public override void Scale(double factor)
        {
            HeaderStrategy?.Scale(factor);
            base.Scale(factor);
        }
    }
}
