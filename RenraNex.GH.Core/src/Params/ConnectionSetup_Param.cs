/*
 * Declares the Grasshopper parameter that carries GH_ConnectionSetup values with item access,
 * listed under RenraNex > 00_Params.
 */
using System;
using RenraNex.GH.Core.Resources;
using Grasshopper.Kernel;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class ConnectionSetup_Param : GH_Param<GH_ConnectionSetup>
    {
        public ConnectionSetup_Param() : base("Connection Setup", "CS", "Connection Setup", "RenraNex", "00_Params", GH_ParamAccess.item) { }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        /// <summary>
        /// Saved definitions locate this parameter by this GUID, so it must stay constant.
        /// </summary>
        public override Guid ComponentGuid => new Guid("fdd2eadf-c86f-4e80-83af-a162b99478be");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
