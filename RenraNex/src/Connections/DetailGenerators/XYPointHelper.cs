/*
 * Turns an XYPoint location into a 3d point on a connection. It first picks the connection's x
 * member and y member by comparing each member's local normal with the connection's planar normal.
 * Grid locations then go to ConnectionPoint.Corner and axis-end locations go to
 * ConnectionPoint.AxisEnd. Overlap locations go to ConnectionPoint.OverlapExtreme, which chooses
 * among corner points that this method itself computes from a fixed set of corner locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using STUDIO.Core.Geometry;

namespace RenraNex.Connections.DetailGenerators
{
	/// <summary>
	/// Provides an XY points for connection point evaluations
	/// </summary>
	public static class XYPointHelper
	{
		/// <summary>
		/// Return a point based upon the given connection and the given point on the xy plane
		/// </summary>
		/// <param name="loc">The point location on the local axes</param>
		/// <param name="member">The member the point is evaluated for</param>
		/// <param name="c">The connection to base the point off of</param>
		/// <param name="tolerance">The desired distance from the axis to check (for some XYPoint types)</param>
		/// <returns></returns>
		public static Point3d GetPointAt(XYPoint loc, Member member, Connection c, double tolerance)
		{
			// Both lookups run before the switch for every location, axis-end ones included. If no
			// member passes one of the tests, First throws.
			var xMember = GetXMember(c);
			var yMember = GetYMember(c);

			switch (loc)
			{
				// The nine grid cases pass the x justification first and the y justification
				// second, and they do not use the member argument.
				case XYPoint.LeftBottom:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Left, YJustification.Bottom);
				case XYPoint.LeftMiddle:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Left, YJustification.Middle);
				case XYPoint.LeftTop:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Left, YJustification.Top);

				case XYPoint.CenterBottom:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Center, YJustification.Bottom);
				case XYPoint.CenterMiddle:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Center, YJustification.Middle);
				case XYPoint.CenterTop:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Center, YJustification.Top);

				case XYPoint.RightBottom:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Right, YJustification.Bottom);
				case XYPoint.RightMiddle:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Right, YJustification.Middle);
				case XYPoint.RightTop:
					return ConnectionPoint.Corner(c, xMember, yMember, XJustification.Right, YJustification.Top);

				// Axis-end cases are the ones that use the member and tolerance. Each sets a
				// single justification and leaves the other to AxisEnd's default.
				case XYPoint.AxisEndLeft:
					return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Left);
				case XYPoint.AxisEndCenter:
					return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Center);
				case XYPoint.AxisEndRight:
					return ConnectionPoint.AxisEnd(member, c, tolerance, xJust: XJustification.Right);

				case XYPoint.AxisEndBottom:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Bottom);
				case XYPoint.AxisEndMiddle:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Middle);
				case XYPoint.AxisEndTop:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Top);

				// Start and End share one body and differ only in isUpstream, which is true for
				// the Start value.
				case XYPoint.OverlapStart:
				case XYPoint.OverlapEnd:
				{
					// The iterator is lazy, so each point is computed only when OverlapExtreme
					// enumerates it. Each recursive call looks up the x and y members again.
					IEnumerable<Point3d> corners(IEnumerable<XYPoint> xs)
					{
						foreach (var x in xs)
							yield return GetPointAt(x, member, c, tolerance);
					}

					bool isUpstream = loc == XYPoint.OverlapStart;
					
					return ConnectionPoint.OverlapExtreme(member, c, corners(AllCorners), isUpstream, tolerance);
				}

				// Same as the full overlap case, but the candidates are limited to the left
				// corners and the left axis end.
				case XYPoint.OverlapStartLeft:
				case XYPoint.OverlapEndLeft:
				{
					IEnumerable<Point3d> corners(IEnumerable<XYPoint> xs)
					{
						foreach (var x in xs)
							yield return GetPointAt(x, member, c, tolerance);
					}

					bool isUpstream = loc == XYPoint.OverlapStartLeft;

					return ConnectionPoint.OverlapExtreme(member, c, corners(LeftCorners), isUpstream, tolerance);
				}

				// Candidates are the right corners and the right axis end.
				case XYPoint.OverlapStartRight:
				case XYPoint.OverlapEndRight:
				{
					IEnumerable<Point3d> corners(IEnumerable<XYPoint> xs)
					{
						foreach (var x in xs)
							yield return GetPointAt(x, member, c, tolerance);
					}

					bool isUpstream = loc == XYPoint.OverlapStartRight;

					return ConnectionPoint.OverlapExtreme(member, c, corners(RightCorners), isUpstream, tolerance);
				}

				// Candidates are the bottom corners and the bottom axis end.
				case XYPoint.OverlapStartBottom:
				case XYPoint.OverlapEndBottom:
				{
					IEnumerable<Point3d> corners(IEnumerable<XYPoint> xs)
					{
						foreach (var x in xs)
							yield return GetPointAt(x, member, c, tolerance);
					}

					bool isUpstream = loc == XYPoint.OverlapStartBottom;

					return ConnectionPoint.OverlapExtreme(member, c, corners(BottomCorners), isUpstream, tolerance);
				}

				// Candidates are the top corners and the top axis end.
				case XYPoint.OverlapStartTop:
				case XYPoint.OverlapEndTop:
				{
					IEnumerable<Point3d> corners(IEnumerable<XYPoint> xs)
					{
						foreach (var x in xs)
							yield return GetPointAt(x, member, c, tolerance);
					}

					bool isUpstream = loc == XYPoint.OverlapStartTop;

					return ConnectionPoint.OverlapExtreme(member, c, corners(TopCorners), isUpstream, tolerance);
				}

				// Any XYPoint value without a case here throws, so each new enum value needs its
				// own case.
				default:
					throw new NotImplementedException($"Unhandled {nameof(XYPoint)}: {loc}");
			}
		}

		/// <summary>
		/// Returns the first member that passes IsYMember, and throws when no member passes.
		/// </summary>
		public static Member GetYMember(Connection connection)
		{
			return connection.Members.First(m => IsYMember(m, connection));
		}

		public static Member GetXMember(Connection connection)
		{
			return connection.Members.First(m => IsXMember(m, connection));
		}

		/// <summary>
		/// A member is the y member when the dot product of its local normal and the connection's
		/// planar normal is near zero. A dot of 0.05 gives y and 0.95 gives x, while 0.5 passes
		/// neither test.
		/// </summary>
		public static bool IsYMember(Member member, Connection connection)
		{
			var memberNormal = connection.GetLocalMemberNormal(member.Id);
			var connectionNormal = connection.GetPlanarConnectionNormal();

			var dot = memberNormal.Dot(connectionNormal);

			// 0 means yMember, -1 or 1 means xMember
			return Math.Abs(dot) < 0.1;
		}

		/// <summary>
		/// Uses the opposite test, so a member whose dot has an absolute value above 0.9 is the x
		/// member.
		/// </summary>
		public static bool IsXMember(Member member, Connection connection)
		{
			var memberNormal = connection.GetLocalMemberNormal(member.Id);
			var connectionNormal = connection.GetPlanarConnectionNormal();

			var dot = memberNormal.Dot(connectionNormal);

			return Math.Abs(dot) > 0.9;
		}

		/// <summary>
		/// The corner sets hold only grid and axis-end locations, never overlap ones, so the
		/// recursion in GetPointAt stops after one level. Middle and center grid points are left
		/// out.
		/// </summary>
		private static readonly XYPoint[] AllCorners = {
			XYPoint.LeftBottom, XYPoint.LeftTop,
			XYPoint.RightBottom, XYPoint.RightTop,
			XYPoint.AxisEndLeft, XYPoint.AxisEndRight,
			XYPoint.AxisEndBottom, XYPoint.AxisEndTop
		};

		private static readonly XYPoint[] LeftCorners = {
			XYPoint.LeftBottom, XYPoint.LeftTop,
			XYPoint.AxisEndLeft,
		};

		private static readonly XYPoint[] RightCorners = {
			XYPoint.RightBottom, XYPoint.RightTop,
			XYPoint.AxisEndRight,
		};

		private static readonly XYPoint[] BottomCorners = {
			XYPoint.LeftBottom, XYPoint.RightBottom,
			XYPoint.AxisEndBottom,
		};

		private static readonly XYPoint[] TopCorners = {
			XYPoint.LeftTop, XYPoint.RightTop,
			XYPoint.AxisEndTop,
		};
	}
}
