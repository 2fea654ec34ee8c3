/*
 * Grasshopper parameter that holds connection types (GH_ConnectionType items) and appears in the
 * secondary group of the RenraNex 00_Params panel.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using System.Drawing;

namespace RenraNex.GH.Core.Params
{
    public class ConnectionType_Param : RenraNexObjectGHPersistentParam<GH_ConnectionType>
    {
        public ConnectionType_Param() : base("ConnectionType", "CT", "RenraNex Connection Type", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Grasshopper finds this parameter in saved definitions by this GUID, so it must stay
        /// fixed.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("26b9c48e-fad8-44a8-b9c3-ce9ae2f42b82");

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
    }
}
