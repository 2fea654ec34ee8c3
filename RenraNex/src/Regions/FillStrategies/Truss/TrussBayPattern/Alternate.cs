/*
 * Assigns two strategies to faces in alternation, the first on even positions of the left-to-right
 * order and the second on odd ones, then interleaves them back into that order.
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
	[JsonDerivedType(derivedType: typeof(Alternate), typeDiscriminator: "RenraNex.Regions.FillStrategies.Truss.TrussBayPattern.Alternate")]
	public class Alternate : TrussBayPattern
	{
		public TrussBayStrategies.ITrussBayStrategy FirstTrussBayStrategy { get; set; }

		public TrussBayStrategies.ITrussBayStrategy SecondTrussBayStrategy { get; set; }

		public Alternate(
			TrussBayStrategies.ITrussBayStrategy firstTrussBaystrategy,
			TrussBayStrategies.ITrussBayStrategy secondTrussBayStrategy,
			double minimumBayWidth) : base(minimumBayWidth)
		{
			FirstTrussBayStrategy = firstTrussBaystrategy;
			SecondTrussBayStrategy = secondTrussBayStrategy;
		}

		public override List<TrussBay> CreateBays(Dcel<Point2d, Line2d> dcel)
		{
			var orderedFaces = GetOrderedFaces(dcel);

			// These queries are deferred, so each enumeration builds fresh TrussBay objects.
			var even = orderedFaces
				.Where((value, index) => index % 2 == 0)
				.Select(f => new TrussBay(f, FirstTrussBayStrategy));

			var odd = orderedFaces
				.Where((value, index) => index % 2 != 0)
				.Select(f => new TrussBay(f, SecondTrussBayStrategy));

			// Zip stops at the shorter sequence, so with an odd face count the last even bay is
			// left out here and appended below. For example, five faces give three even and two
			// odd bays, which zip to four, and the fifth is then added.
			var combined = even
				.Zip(odd, (even, odd) => new List<TrussBay> { even, odd })
				.SelectMany(list => list)
				.ToList();

			if (even.Count() > odd.Count())
				combined.Add(even.Last());

			return combined;
		}

		public override void Scale(double factor)
		{
			base.Scale(factor);

			FirstTrussBayStrategy.Scale(factor);
			SecondTrussBayStrategy.Scale(factor);
		}
	}
}
