using RenraNex.Members;
using STUDIO.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Connections.DetailGenerators
{
	/// <summary>
	/// Provides the YY points
	/// </summary>
	public static class YYPointHelper
	{
		/// <summary>
		/// Return a point based upon the given connection and the given point on the local yz plane
		/// </summary>
		/// <param name="loc">The point location</param>
		/// <param name="member">The member the point is evaluated for</param>
		/// <param name="c">The connection to base the point off of</param>
		/// <param name="tolerance">The desired distance from the axis to check (for some YYPoint types)</param>
		/// <returns></returns>
		public static Point3d GetPointAt(YYPoint loc, Member member, Connection c, double tolerance)
		{
			// The pair order matters: the first justification in each case applies to this member,
			// the second to the other one.
			var other = c.GetOtherMember(member);

			switch (loc)
			{
				case YYPoint.BottomTop:
					return ConnectionPoint.Corner(c, member, other, YJustification.Bottom, YJustification.Top);
				case YYPoint.BottomBottom:
					return ConnectionPoint.Corner(c, member, other, YJustification.Bottom, YJustification.Bottom);

				case YYPoint.TopTop:
					return ConnectionPoint.Corner(c, member, other, YJustification.Top, YJustification.Top);
				case YYPoint.TopBottom:
					return ConnectionPoint.Corner(c, member, other, YJustification.Top, YJustification.Bottom);

				// Only the middle of both is offered; there is no mixed Middle case.
				case YYPoint.MiddleMiddle:
					return ConnectionPoint.Corner(c, member, other, YJustification.Middle, YJustification.Middle);

				case YYPoint.AxisEndBottom:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Bottom);
				case YYPoint.AxisEndMiddle:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Middle);
				case YYPoint.AxisEndTop:
					return ConnectionPoint.AxisEnd(member, c, tolerance, yJust: YJustification.Top);

				case YYPoint.OverlapStart:
				case YYPoint.OverlapEnd:
				{
					// Each corner is computed lazily through a recursive call, so AllCorners must
					// never hold an Overlap value.
					IEnumerable<Point3d> corners(IEnumerable<YYPoint> locs)
					{
						foreach (var l in locs)
							yield return GetPointAt(l, member, c, tolerance);
					}

					bool isUpstream = loc == YYPoint.OverlapStart;

					return ConnectionPoint.OverlapExtreme(member, c, corners(AllCorners), isUpstream, tolerance);
				}

				default:
					throw new NotImplementedException($"Unhandled {nameof(YYPoint)}: {loc}");
			}
		}

		/// <summary>
		/// Middle points are left out since they cannot be extremes of the overlap.
		/// </summary>
		private static readonly YYPoint[] AllCorners = {
			YYPoint.BottomTop, YYPoint.BottomBottom,
			YYPoint.TopBottom, YYPoint.TopTop,
			YYPoint.AxisEndBottom, YYPoint.AxisEndTop,
		};
	}
}
