/*
 * Defines a hidden Grasshopper parameter that carries GH_Variable values with item access, listed
 * under the RenraNex params group.
 */
using Grasshopper.Kernel;
using STUDIO.Core.Algorithms.Csp;
using RenraNex.GH.Core.Resources;
using System;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class Variable_Param : GH_Param<GH_Variable>
    {
        public Variable_Param() : base("Variable", "Var", "CSP Variable","RenraNex", "00_Params" , GH_ParamAccess.item)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;
        /// <summary>
        /// A fixed GUID, so saved definitions can find this parameter again.
        /// </summary>
        public override Guid ComponentGuid => new Guid("a1317715-accb-453d-a3e3-26798c2258e0");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
