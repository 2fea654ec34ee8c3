/*
 * Adds a Grasshopper value list of ConnectionType assets. All list behaviour comes from
 * AssetValueListBase<ConnectionType>; this class only supplies the identity, labels and ribbon
 * placement.
 */
using Grasshopper.Kernel;
using RenraNex.Connections;
using RenraNexGH.Base;
using System;

namespace RenraNexGH.Connections
{
    public class ConnectionTypes_ValueList : AssetValueListBase<ConnectionType>
    {
        /// <summary>
        /// Grasshopper finds saved instances by this GUID, so changing it detaches existing
        /// definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3ac0f014-4d8c-4dc5-8683-2acb5e3e45a1");
     
        public override string Name => "Connection Types";
        public override string NickName => "Connection Types";
        public override string Description => "Available RenraNex Connection Types";
        public override string Category => "RenraNex";
        public override string SubCategory => "00_Params";
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
