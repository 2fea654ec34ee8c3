/*
 * Subclasses the core Structure_Param under the name RenraNexParams, adding nothing beyond a
 * parameterless constructor that calls the base.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using RenraNexGH.Projects;
using RenraNexGH.Attributes;

namespace RenraNexGH.Params
{
    public class RenraNexParams : RenraNex.GH.Core.Params.Structure_Param
    {
        public RenraNexParams () : base()
        { }
    }
}
