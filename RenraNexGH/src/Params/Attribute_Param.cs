/*
 * Subclasses the core Attribute_Param in this namespace; it adds no members and forwards only the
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
    public class Attribute_Param : RenraNex.GH.Core.Params.Attribute_Param
    {
        public Attribute_Param () : base()
        { }
    }
}
