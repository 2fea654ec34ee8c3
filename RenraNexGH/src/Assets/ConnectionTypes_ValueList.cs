using Grasshopper.Kernel;
using RenraNex;
using RenraNex.Connections;
using RenraNex.Files;
using System;

namespace RenraNexGH.Assets
{
    public class ConnectionTypes_ValueList : AssetValueListBase<IConnectionType>
    {
        /// <summary>
        /// Grasshopper uses this GUID to identify the component in saved definitions, so changing
        /// it breaks files that already contain this list.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3ac0f014-4d8c-4dc5-8683-2acb5e3e45a1");

        public override string Name => "Connection Types";

        public override string NickName => "Connection Types";

        public override string Description => "Available RenraNex Connection Types";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        /// <summary>
        /// The senary exposure puts this list in the sixth toolbar group of the RenraNex params
        /// tab.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
