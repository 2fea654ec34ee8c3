/*
 * Subclasses the core OpeningSetup_Param in this namespace; it adds no members of its own, so all
 * behaviour comes from the base type via the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using RenraNex.Structures;
using STUDIO.Objects;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Params
{
    public class OpeningSetup_Param : RenraNex.GH.Core.Params.OpeningSetup_Param
    {
        public OpeningSetup_Param () : base()
        { }
    }
}
