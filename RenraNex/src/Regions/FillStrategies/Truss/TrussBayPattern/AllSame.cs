/*
 * Builds one bay per qualifying face in left-to-right order, all sharing a single strategy
 * instance, and scales that strategy along with the inherited minimum width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry;
using STUDIO.Core.Serialization;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Truss.TrussBayPattern
{
	[Serializable]
	[JsonDerivedType(derivedType: typeof(AllSame), typeDiscriminator: "RenraNex.Regions.FillStrategies.Truss.TrussBayPattern.AllSame")]
	public class AllSame : TrussBayPattern
	{
		public TrussBayStrategies.ITrussBayStrategy GlobalTrussBayStrategy { get; set; }

		public AllSame(TrussBayStrategies.ITrussBayStrategy globalTrussBayStrategy, double minimumBayWidth) : base(minimumBayWidth)
		{
			GlobalTrussBayStrategy = globalTrussBayStrategy;
		}

		/// <summary>
		/// Every bay references the same strategy object, so changing or scaling it later affects
		/// all bays created here.
		/// </summary>
		public override List<TrussBay> CreateBays(Dcel<Point2d, Line2d> dcel) =>
			GetOrderedFaces(dcel)
				.Select(f => new TrussBay(f, GlobalTrussBayStrategy))
				.ToList();

		public override void Scale(double factor)
		{
			base.Scale(factor);

			GlobalTrussBayStrategy.Scale(factor);
		}
	}
}
