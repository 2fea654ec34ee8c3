using RenraNex.Regions.Pipeline;
using RenraNex.Regions.Strategies.Packs;
using RenraNex.Regions.Utility;
using STUDIO.Core.Geometry.Rays.Generators;
using STUDIO.Core.Geometry.Rays.LineStrategies;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Utility.Interfaces;
using System.Text.Json.Serialization;

namespace RenraNex.Regions.Strategies.PSubs
{
    /// <summary>
    /// A pathway which builds a pack along a specified axis 
    /// </summary>
    public class PackOnRay : RegionStrategy
    {
        /// <summary> Gets or sets the pack to generate </summary>
        public IPack Pack { get; set; }

        /// <summary> 
        /// Gets or sets a <see cref="IRayGenerator{T}"/> used to determine where
        /// the axis of the generated system will be placed.
        /// </summary>
        public IRayGenerator<PSub> RayGenerator { get; set; }

        /// <summary>
        /// Gets or sets a value as to where
        /// the axis of the system will be placed in relation to its location along
        /// the selected ray
        /// </summary>
        public double Justification { get; set; } = 0.5;

        [JsonConstructor]
        public PackOnRay() { }

        /// <summary>
        /// Creates a new <see cref="PackOnRay"/>
        /// </summary>
        public PackOnRay(IPack pack, IRayGenerator<PSub> rayGenerator, double justification)
        {
            Name = "Pack on Ray";

            Pack = pack;
            RayGenerator = rayGenerator;
            Justification = justification;
        }

        public override void Execute(IRegionBuilder rb)
        {
            var ctx = new RayGenContext(rb.Region.Plane);
            foreach (var ray in RayGenerator.GetRays(rb.PSub, ctx))
            {
                // Justification places the pack axis relative to its spot along the ray; the
                // default of 0.5 suggests the middle.
                var pf = PackFace.FromRay(Pack, rb, ray, Justification);
                // A null face skips only that ray, so later rays still produce their
                // packs.
                if (pf == null) continue;
                Pack.Execute(pf, rb);
            }
        }

        public override void Scale(double factor)
        {
            // Null-conditional calls let a recipe with no pack or generator set still rescale
            // without throwing.
            Pack?.Scale(factor);
            RayGenerator?.Scale(factor);
        }
    }
}
