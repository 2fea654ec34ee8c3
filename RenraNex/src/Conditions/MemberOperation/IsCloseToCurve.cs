/*
 * Tests whether the point where an operation sits on its member's axis lies within Tolerance of a
 * fixed reference curve.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Geometry;
using System;

namespace RenraNex.Conditions.MemberOperation
{
	[Serializable]
	public class IsCloseToCurve : Condition<MemberOperationPair>
	{
		public Curve Curve { get; set; }
		public double Tolerance { get; set; }

		public IsCloseToCurve(Curve curve, double tolerance)
		{
			Curve = curve;
			Tolerance = tolerance;
		}

		public override bool Check(MemberOperationPair value)
		{
			// The operation's Location is passed straight to the axis as its parameter; the
			// distance test below is inclusive.
			Point3d point = value.Member.Axis.PointAtParameter(value.Operation.Location);
			return Curve.DistanceTo(point) <= Tolerance;
		}
	}
}
