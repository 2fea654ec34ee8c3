/*
 * Wraps a MemberGenerator as Grasshopper goo so generators can travel through
 * MemberGenerator_Param and between components; the empty constructor leaves Value null.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Strategies.Face.MemberGen;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberGenerator : GH_Goo<MemberGenerator>
    {
        public GH_MemberGenerator(MemberGenerator memberGenerator) { Value = memberGenerator; }
        public GH_MemberGenerator() { }

        /// <summary>
        /// A null Value makes the goo invalid.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeName => "MemberGenerator";

        public override string TypeDescription => "RenraNex Member Generator";

        public override IGH_Goo Duplicate()
        {
            return new GH_MemberGenerator(Value);
        }

        /// <summary>
        /// The text shown for this goo comes from the wrapped generator's own ToString.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
