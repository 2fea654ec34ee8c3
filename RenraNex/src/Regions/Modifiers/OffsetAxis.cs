/*
 * Offsets the axis initializer by a fixed, serializable distance, and scales both the distance and
 * its line strategy when Scale is called.
 */
using STUDIO.Core.CustomAttributes;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Regions.Builders;
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions.Primitives;

namespace RenraNex.Regions.Modifiers
{
    [Serializable]
    [JsonDerivedType(typeof(OffsetAxis), "RenraNex.Regions.Modifiers.OffsetAxis")]
    public class OffsetAxis : AxisOffseterBase
    {
        public double OffsetAmount { get; set; }

        public IRayLineStrategy LineStrategy { get; set; }

        public OffsetAxis(double offsetAmount)
        {
            OffsetAmount = offsetAmount;
        }

        public override void Apply(InitializeAxisContext c)
        {
            // SpanOrigin is used when no LineStrategy is set, and it only matters when the
            // initializer is not already a ray.
            base.Offset(c, OffsetAmount, LineStrategy ?? new SpanOrigin());
        }

        public override void Scale(double factor)
        {
            // Only a strategy that implements IScalable is rescaled; for example, a factor of 1000
            // turns an offset of 0.5 into 500.
            OffsetAmount *= factor;
            (LineStrategy as IScalable)?.Scale(factor);
        }
    }
}
