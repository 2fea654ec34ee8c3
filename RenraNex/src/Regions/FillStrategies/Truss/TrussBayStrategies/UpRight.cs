/*
 * Draws a diagonal from the bottom-left corner to the top-right corner, with each end first slid
 * forward by Offset along the face boundary, mirroring DownRight's backward shift.
 */
using System;
using System.Linq;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies
{
	[Serializable]
	[JsonDerivedType(derivedType: typeof(UpRight), typeDiscriminator: "RenraNex.Regions.FillStrategies.Truss.TrussBayStrategies.UpRight")]
	public class UpRight : ITrussBayStrategy, IScalable
	{
		public double Offset { get; set; }

		public UpRight(double offset)
		{
			Offset = offset;
		}

		public Line2d GetDiagonal(TrussBay bay)
		{
			// Fewer than four boundary edges means the face is not a quadrilateral bay, so null is
			// returned.
			if (bay.Face.OuterRing.Count() < 4)
				return null;

			var a = bay.GetBottomLeftVertex();
			var b = bay.GetTopRightVertex();

			a = bay.MovePointAlongOuterRing(a, Offset);
			b = bay.MovePointAlongOuterRing(b, Offset);

			return new Line2d(a, b);
		}

		public void Scale(double factor)
		{
			Offset *= factor;
		}
	}
}
