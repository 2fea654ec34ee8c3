/*
 * Defines a hidden Grasshopper parameter that carries GH_Constraint values, one item per access,
 * under the RenraNex params group.
 */
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class Constraint_Param : Grasshopper.Kernel.GH_Param<GH_Constraint>
    {
        public Constraint_Param() : base("Constraint", "Con", "CSP Constraint", "RenraNex", "00_Params", Grasshopper.Kernel.GH_ParamAccess.item)
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;

        /// <summary>
        /// A fixed GUID, so saved definitions can find this parameter again.
        /// </summary>
        public override Guid ComponentGuid => new Guid("afa449a5-99bb-4c3e-b288-df6bddfd9717");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
