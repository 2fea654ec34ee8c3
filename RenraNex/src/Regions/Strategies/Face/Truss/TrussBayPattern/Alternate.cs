/*
 * Turns a subdivision's faces into truss bays. The faces are ordered left to right, faces at even
 * positions get the first strategy and faces at odd positions get the second, and the result
 * interleaves them in their original order.
 */
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using STUDIO.Core.Geometry.Subdivision;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern
{
    [System.Serializable]
    [JsonDerivedType(typeof(Alternate), "RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern.Alternate")]
    public class Alternate : TrussBayPattern
    {
        #region
        public ITrussBayStrategy FirstTrussBayStrategy { get; set; }
        public ITrussBayStrategy SecondTrussBayStrategy { get; set; }
        #endregion

        public Alternate(ITrussBayStrategy firstTrussBaystrategy, ITrussBayStrategy secondTrussBayStrategy, double minimumBayWidth) : base(minimumBayWidth)
        {
            FirstTrussBayStrategy = firstTrussBaystrategy;
            SecondTrussBayStrategy = secondTrussBayStrategy;
        }

        public override List<TrussBay> CreateBays(PSub dcel)
        {
            List<Face2d> orderedFaces = GetOrderedFaces(dcel);

            // With five ordered faces, indices 0, 2 and 4 get the first strategy and indices 1 and
            // 3 get the second.
            IEnumerable<TrussBay> evenBays = orderedFaces.Where((value, index) => index % 2 == 0).Select(f => new TrussBay(f, FirstTrussBayStrategy));
            IEnumerable<TrussBay> oddBays = orderedFaces.Where((value, index) => index % 2 != 0).Select(f => new TrussBay(f, SecondTrussBayStrategy));

            // Zip stops at the shorter sequence. In the five-face case this gives first, second,
            // first, second and drops the last even bay, which is appended below.
            List<TrussBay> allBays = evenBays
                .Zip(oddBays, (even, odd) => new List<TrussBay> { even, odd })
                .SelectMany(list => list)
                .ToList();

            // Both sequences are deferred queries, so Count and Last enumerate them again and Last
            // builds a new bay for the final face. With no faces, the result is empty.
            if (evenBays.Count() > oddBays.Count())
            {
                allBays.Add(evenBays.Last());
            }

            return allBays;
        }

        public override void Scale(double factor)
        {
            // The base call scales the minimum bay width before both bay strategies are scaled.
            base.Scale(factor);
            FirstTrussBayStrategy.Scale(factor);
            SecondTrussBayStrategy.Scale(factor);
        }
    }
}
