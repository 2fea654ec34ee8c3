/*
 * Subclasses the core Connection_Param in this namespace; it adds no members and forwards only the
 * parameterless constructor.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNexGH.Projects;
using RenraNexGH.Attributes;

namespace RenraNexGH.Params
{
    public class Connection_Param : RenraNex.GH.Core.Params.Connection_Param
    {
        public Connection_Param () : base()
        { }
    }
}
