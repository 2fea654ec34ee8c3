/*
 * Wraps one subdivision face as a truss bay and hands diagonal placement to a swappable strategy,
 * which calls back into the bay's chord and corner helpers. Chords are found from the highest or
 * lowest vertex, corners are the chord's end points chosen by X, and points are slid along the
 * face boundary by arc length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Serialization;

namespace RenraNex.Regions.FillStrategies.Truss
{
	public class TrussBay
	{
		internal IFace<Point2d, Line2d> Face { get; }

		public TrussBayStrategies.ITrussBayStrategy BayStrategy { get; set; }

		public TrussBay(
			IFace<Point2d, Line2d> face,
			TrussBayStrategies.ITrussBayStrategy bayStrategy)
		{
			Face = face;
			BayStrategy = bayStrategy;
		}

		public Line2d GetDiagonal()
			=> BayStrategy.GetDiagonal(this);

		/// <summary>
		/// Both candidates start at the highest vertex: the ring edge leaving it, and the previous
		/// edge reversed through its twin. The one spanning more X wins, so a steep side edge loses
		/// to a flatter chord.
		/// </summary>
		internal IHalfEdge<Point2d, Line2d> GetTopChord()
		{
			var ordered = Face
				.OuterRing
				.OrderByDescending(he => he.Origin.Location.Y);

			return new[] { ordered.First(), ordered.First().Prev.Twin }
				.OrderByDescending(he =>
					Math.Abs(
						new Vector2d(1, 0)
							.Dot(he.Destination.Location - he.Origin.Location)))
				.First();
		}

		/// <summary>
		/// Mirror of GetTopChord, starting from the lowest vertex.
		/// </summary>
		internal IHalfEdge<Point2d, Line2d> GetBottomChord()
		{
			var ordered = Face
				.OuterRing
				.OrderBy(he => he.Origin.Location.Y);

			return new[] { ordered.First(), ordered.First().Prev.Twin }
				.OrderByDescending(he =>
					Math.Abs(
						new Vector2d(1, 0)
							.Dot(he.Destination.Location - he.Origin.Location)))
				.First();
		}

		internal Point2d GetTopLeftVertex()
		{
			var he = GetTopChord();
			return new List<Point2d> { he.Origin.Location, he.Destination.Location }
				.OrderBy(v => v.X)
				.First();
		}

		internal Point2d GetTopRightVertex()
		{
			var he = GetTopChord();
			return new List<Point2d> { he.Origin.Location, he.Destination.Location }
				.OrderByDescending(v => v.X)
				.First();
		}

		internal Point2d GetBottomLeftVertex()
		{
			var he = GetBottomChord();
			return new List<Point2d> { he.Origin.Location, he.Destination.Location }
				.OrderBy(v => v.X)
				.First();
		}

		internal Point2d GetBottomRightVertex()
		{
			var he = GetBottomChord();
			return new List<Point2d> { he.Origin.Location, he.Destination.Location }
				.OrderByDescending(v => v.X)
				.First();
		}

		/// <summary>
		/// Converts the distance to a fraction of the perimeter and adds it to the point's
		/// normalized parameter. Adding 1 and taking %1 folds any sum above -1 into [0,1); for
		/// example, 0.1 shifted by -2 on a perimeter of 10 gives -0.1, which becomes 0.9.
		/// </summary>
		internal Point2d MovePointAlongOuterRing(Point2d point, double distance)
		{
			var polygon = Face.OuterRing.ToPolygon();

			var parameter = polygon.ParameterAtPoint(point)
				+ (distance / polygon.Length);

			parameter = (parameter + 1.0) % 1.0;
			return polygon.PointAtParameter(parameter);
		}
	}
}
