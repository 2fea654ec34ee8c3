/*
 * Wraps a ConnectionSetup as Grasshopper goo so it can pass through ConnectionSetup_Param and
 * between components; the parameterless constructor leaves Value null.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Utility;

namespace RenraNex.GH.Core.Params
{
    public class GH_ConnectionSetup : GH_Goo<ConnectionSetup>
    {
        /// <summary>
        /// A goo holding a null Value counts as invalid.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Setup";
        public override string TypeDescription => "Region Connection Setup";

        public GH_ConnectionSetup() { }
        public GH_ConnectionSetup(ConnectionSetup connectionSetup) { Value = connectionSetup; }

        /// <summary>
        /// Builds a new wrapper around the current Value.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_ConnectionSetup(Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
