/*
 * Wraps one face of a planar subdivision as a truss bay and derives its chords, corners and
 * diagonal from the face's outer ring. The top and bottom chords are chosen among half-edges
 * leaving the highest or lowest ring vertex. The corner getters sort chord endpoints by X.
 * GetDiagonal hands off to the assigned strategy, which calls back into those getters and
 * MovePointAlongOuterRing. Nothing is cached, so each call recomputes from the face.
 */
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization.Interfaces;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss
{
    public class TrussBay
    {
        internal Face2d Face { get; }

        public ITrussBayStrategy BayStrategy { get; set; }

        public TrussBay(Face2d face, ITrussBayStrategy bayStrategy)
        {
            Face = face;
            BayStrategy = bayStrategy;
        }

        internal HalfEdge2d GetTopChord()
        {
            // The sort is stable, so if several vertices share the top Y, the earliest in ring
            // order wins.
            var maxYList = Face.OuterRing.OrderByDescending(he => he.Origin.Location.Y);

            // Both candidates start at that vertex: the ring edge, and Prev.Twin, the reverse of
            // the incoming edge. The one with the larger horizontal extent wins. For the ring
            // (0,0)->(4,0)->(4,3)->(0,3), edge (4,3)->(0,3) spans 4, against 0 for (4,3)->(4,0).
            return new HalfEdge2d[]
            {
                maxYList.First(),
                maxYList.First().Prev.Twin
            }.OrderByDescending(he => Math.Abs(new Vector2d(1, 0).Dot(he.Destination.Location - he.Origin.Location))).First();
        }

        public Line2d GetDiagonal()
        {
            return BayStrategy.GetDiagonal(this);
        }

        internal HalfEdge2d GetBottomChord()
        {
            // Mirrors GetTopChord, starting from the lowest origin vertex instead.
            var minYList = Face.OuterRing.OrderBy(he => he.Origin.Location.Y);

            return new HalfEdge2d[]
            {
                minYList.First(),
                minYList.First().Prev.Twin
            }.OrderByDescending(he => Math.Abs(new Vector2d(1, 0).Dot(he.Destination.Location - he.Origin.Location))).First();
        }

        internal Point2d GetTopLeftVertex()
        {
            var top = GetTopChord();

            return new List<Point2d>()
            {
                top.Origin.Location,
                top.Destination.Location
            }.OrderBy(v => v.X).First();
        }

        internal Point2d GetTopRightVertex()
        {
            var top = GetTopChord();

            return new List<Point2d>()
            {
                top.Origin.Location,
                top.Destination.Location
            }.OrderByDescending(v => v.X).First();
        }

        internal Point2d GetBottomLeftVertex()
        {
            var bottom = GetBottomChord();

            return new List<Point2d>()
            {
                bottom.Origin.Location,
                bottom.Destination.Location
            }.OrderBy(v => v.X).First();
        }

        internal Point2d GetBottomRightVertex()
        {
            var bottom = GetBottomChord();

            return new List<Point2d>()
            {
                bottom.Origin.Location,
                bottom.Destination.Location
            }.OrderByDescending(v => v.X).First();
        }


        #region Utility

        internal Point2d MovePointAlongOuterRing(Point2d point, double distance)
        {
            var polygon = Face.OuterRing.ToPolygon();

            // Distance divided by perimeter length turns the move into a parameter shift.
            var parameter = polygon.ParameterAtPoint(point) + (distance / polygon.Length);

            // This wraps the parameter into [0,1) as long as the shifted value stays above -1.
            // With length 14, parameter 0.1 and distance -2, the value -0.043 becomes 0.957.
            parameter = (parameter + 1) % 1;

            return polygon.PointAtParameter(parameter);
        }

        #endregion
    }
}
