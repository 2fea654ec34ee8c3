/*
 * Grasshopper goo that carries an IRayGenerator unchanged between components.
 */
using Grasshopper.Kernel.Types;

using STUDIO.Core.Geometry.Rays.Generators;



namespace RenraNex.GH.Core.Params
{
    public class GH_RayGenerator : GH_Goo<IRayGenerator>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Ray Generator";

        public override string TypeDescription => "Ray Generator";

        public GH_RayGenerator() { }

        public GH_RayGenerator(IRayGenerator rayGenerator)
        {
            Value = rayGenerator;
        }

        /// <summary>
        /// The copy wraps the same generator instance rather than a cloned generator.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_RayGenerator(Value);

        public override string ToString() => Value.ToString();
    }
}
