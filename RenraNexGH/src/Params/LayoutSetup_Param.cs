/*
 * Subclasses the core LayoutSetup_Param in this namespace; it adds no members of its own, so all
 * behaviour comes from the base type through the parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNexGH.Projects;
using STUDIO.GH.Components;
using RenraNex.Structures;
using STUDIO.Objects;
using STUDIO.RhinoCommon.Extensions;

namespace RenraNexGH.Params
{
    public class LayoutSetup_Param : RenraNex.GH.Core.Params.LayoutSetup_Param
    {
        public LayoutSetup_Param () : base()
        { }
    }
}
