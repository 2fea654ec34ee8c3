/*
 * Wraps an EdgeSetup in Grasshopper goo so it can travel through EdgeSetup_Param; a wrapper is
 * valid only while it holds a value.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.BoundaryStrategies.Edges;


namespace RenraNex.GH.Core.Params
{

    public class GH_EdgeSetup : GH_Goo<EdgeSetup>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "OpeningSetup";
        public override string TypeDescription => "Opening Setup";


        public GH_EdgeSetup() { }

        public GH_EdgeSetup(EdgeSetup edgeSetup) => Value = edgeSetup;


        /// <summary>
        /// The duplicate wraps the same EdgeSetup instance rather than a copy.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_EdgeSetup(Value);

        public override string ToString() => Value.ToString();
    }
}
