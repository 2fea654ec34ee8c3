/*
 * Wraps a truss fill as a header strategy. Execute hands the region straight to the wrapped
 * TrussFill, so Height plays no part in member generation. It is only stored and scaled.
 */
using STUDIO.Core.Geometry.Subdivision;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.FillStrategies.Header
{
    [Serializable]
    [JsonDerivedType(typeof(TrussHeader), "RenraNex.Regions.FillStrategies.Header.TrussHeader")]
    public class TrussHeader :RegionStrategy, IHeaderStrategy
    {
        public double Height { get; set; }
        public TrussFill TrussStrategy { get; set; }

        [JsonConstructor]
        public TrussHeader() { }
        public TrussHeader(TrussFill trussStrategy, double height) 
        {
            this.Name = "TrussHeader";
            TrussStrategy = trussStrategy;
            this.Height = height;
        }

        public override void Execute(Region region)
        {
            this.TrussStrategy.Execute(region);
        }

        public override void Scale(double factor)
        {
            // Both values are scaled so that Height and the wrapped truss stay in step.
            this.Height *= factor;
            this.TrussStrategy.Scale(factor);
        }
    }
}
