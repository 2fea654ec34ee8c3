/*
 * Item-access parameter for extendable detail setups in the quarternary group. It is built
 * directly on GH_Param, so values arrive only through wires and none are stored in the parameter
 * itself.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class ExtendableDetailSetup_Param : GH_Param<GH_ExtendableDetailSetup>
    {
        public ExtendableDetailSetup_Param() : base("Extendable Detail Setup", "ExSetup", "Extendable Detail Setup", "RenraNex", "00_Params", GH_ParamAccess.item)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        public override System.Guid ComponentGuid => new System.Guid("396b3cb5-fa2f-466f-ab5a-e1a78280f3e9");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
