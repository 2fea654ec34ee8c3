/*
 * Wraps an EdgeSetup as Grasshopper goo. Duplicate shares the same setup instance instead of
 * copying it, and the displayed text comes from the setup's ToString.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.BoundaryStrategies.Edges;

namespace RenraNexGH
{
    public class GH_EdgeSetup : GH_Goo<EdgeSetup>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "OpeningSetup";

        public override string TypeDescription => "Opening Setup";

        public GH_EdgeSetup() : base() { }

        public GH_EdgeSetup(EdgeSetup edgeSetup) : base() { Value = edgeSetup; }

        public override IGH_Goo Duplicate() { return new GH_EdgeSetup(Value); }

        public override string ToString() { return Value.ToString(); }
    }
}
