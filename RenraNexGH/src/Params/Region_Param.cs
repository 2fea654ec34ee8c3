/*
 * Subclasses the core Region_Param in this namespace; it adds no members and forwards only the
 * parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNexGH.Attributes;

namespace RenraNexGH.Params
{
    public class Region_Param : RenraNex.GH.Core.Params.Region_Param
    {
        public Region_Param () : base()
        { }
    }
}
