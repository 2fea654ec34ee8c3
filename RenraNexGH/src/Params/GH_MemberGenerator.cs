/*
 * Wraps a member generator so Grasshopper can pass it between components. Duplicate hands on the
 * same generator object, not a copy, and ToString forwards to the generator's own text.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Machines;
using RenraNex.Projects;
using RenraNex.Regions.FillStrategies.MemberGen;
using RenraNexGH.Params.Helpers;
using STUDIO.Core.DataStructures;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNexGH.Params
{
    public class GH_MemberGenerator : GH_Goo<MemberGenerator>
    {
        public GH_MemberGenerator(MemberGenerator memberGenerator)
        {
            this.Value = memberGenerator;
        }
        public GH_MemberGenerator() { }


        public override bool IsValid => Value != null;
        public override string TypeName => "MemberGenerator";
        public override string TypeDescription => "RenraNex Member Generator";

        public override IGH_Goo Duplicate()
        {
            return new GH_MemberGenerator(Value);
        }

        public override string ToString()
        {
            // Value is not checked here, so an empty wrapper throws instead of returning text.
            return Value.ToString();
        }
    }
}
