/*
 * Specializes Assembly_GH for Frame values and reuses its caching and preview. Only the names and
 * Duplicate differ, and Duplicate rebuilds the goo through the Frame constructor.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Assemblies;

namespace RenraNexGH.Params
{
    public class Frame_GH : Assembly_GH
    {
        public Frame_GH()
        {
        }

        public Frame_GH(Frame frame) : base(frame) { }

        public override bool IsValid => Value != null;

        public override string TypeName => "Frame GH";

        public override string TypeDescription => "RenraNex Frame";

        public override IGH_Goo Duplicate() => new Frame_GH(Value as Frame);
    }

}
