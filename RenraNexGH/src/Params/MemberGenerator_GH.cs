/*
 * Wraps a MemberGenerator as Grasshopper data, with or without an initial value. Duplicate makes a
 * new wrapper around the same generator rather than a copy of it, and ToString passes through to
 * the generator.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.FillStrategies.MemberGen;

namespace RenraNexGH.Params
{
    public class MemberGenerator_GH : GH_Goo<MemberGenerator>
    {
        public MemberGenerator_GH(MemberGenerator memberGenerator)
        {
            Value = memberGenerator;
        }

        public MemberGenerator_GH() { }

        public override bool IsValid => Value != null;

        public override string TypeName => "MemberGeneratorGH";

        public override string TypeDescription => "RenraNex Member Generator";

        public override IGH_Goo Duplicate() => new MemberGenerator_GH(Value);

        public override string ToString() => Value.ToString();
    }
}
