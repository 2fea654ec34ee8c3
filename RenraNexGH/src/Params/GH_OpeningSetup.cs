/*
 * Wraps an opening setup so Grasshopper can pass it between components. It offers no casts;
 * Duplicate shares the same setup object, and ToString forwards to the setup's own text.
 */
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using RenraNex.Regions.DivideStrategies.Blockouts;
using RenraNex.Regions.DivideStrategies.Openings;
using STUDIO.Core.Enumerations;
using STUDIO.RhinoCommon.Extensions;

using Rhino;
using STUDIO.Core.Utility.Extensions;

namespace RenraNexGH.Params
{
    public class GH_OpeningSetup : GH_Goo<OpeningSetup>
    {
        public override bool IsValid => Value != null;
        public override string TypeName => "OpeningSetup";
        public override string TypeDescription => "Opening Setup";

        public GH_OpeningSetup() { }

        public GH_OpeningSetup(OpeningSetup openingSetup)
        {
            Value = openingSetup;
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_OpeningSetup(Value);
        }
        
        public override string ToString()
        {
            // This call has no null check, so it throws when the wrapper holds no setup.
            return Value.ToString();
        }
    }
}
