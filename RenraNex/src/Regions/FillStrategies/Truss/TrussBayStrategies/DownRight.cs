/*
 * Draws a diagonal from the bottom-right corner up to the top-left corner, with each end first
 * slid backward by Offset along the face boundary.
 */
using System;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies
{
	[Serializable]
	[JsonDerivedType(derivedType: typeof(DownRight), typeDiscriminator: "RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies.DownRight")]
	public class DownRight : ITrussBayStrategy, IScalable
	{
		public double Offset { get; set; }

		public DownRight(double offset)
		{
			Offset = offset;
		}

		public Line2d GetDiagonal(TrussBay bay)
		{
			// Faces with fewer than four boundary edges yield no diagonal, and callers receive
			// null.
			if (bay.Face.OuterRing.Count() < 4)
				return null;

			var a = bay.GetTopLeftVertex();
			var b = bay.GetBottomRightVertex();

			// A negative distance moves against the ring's parameter direction.
			a = bay.MovePointAlongOuterRing(a, -Offset);
			b = bay.MovePointAlongOuterRing(b, -Offset);

			return new Line2d(b, a);
		}

		public void Scale(double factor)
		{
			Offset *= factor;
		}
	}
}
