/*
 * Builds one truss bay per face of a subdivision, in the order GetOrderedFaces returns, and gives
 * every bay the same diagonal strategy.
 */
using STUDIO.Core.Geometry.Subdivision;
using RenraNex.Regions.Strategies.Face.Truss.TrussBayStrategies;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern
{
    [System.Serializable]
    [JsonDerivedType(typeof(AllSame), typeDiscriminator: "RenraNex.Regions.Strategies.Face.Truss.TrussBayPattern.AllSame")]
    public class AllSame : TrussBayPattern
    {
        public ITrussBayStrategy GlobalTrussBayStrategy { get; set; }

        public AllSame(ITrussBayStrategy globalTrussBayStrategy, double minimumBayWidth)
            : base(minimumBayWidth)
        {
            GlobalTrussBayStrategy = globalTrussBayStrategy;
        }

        public override List<TrussBay> CreateBays(PSub dcel)
        {
            // Each bay holds the same strategy reference, so a later change to it applies to every
            // bay.
            return GetOrderedFaces(dcel).Select(f => new TrussBay(f, GlobalTrussBayStrategy)).ToList();
        }

        public override void Scale(double factor)
        {
            base.Scale(factor);
            // The shared strategy is scaled once, which also rescales bays created earlier.
            GlobalTrussBayStrategy.Scale(factor);
        }
    }
}
