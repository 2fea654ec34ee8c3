using Grasshopper.Kernel;
using RenraNex.Connections;
using System;

namespace RenraNex.GH.Assets
{
    /// <summary>
    /// Gets a value list of available stud connections
    /// </summary>
    public class ConnectionTypes_ValueList : AssetValueListBase<IConnectionType>
    {
        /// <inheritdoc/>
        public override Guid ComponentGuid => new Guid("3ac0f014-4d8c-4dc5-8683-2acb5e3e45a1");

        /// <inheritdoc/>
        public override string Name => "Connection Types";

        /// <inheritdoc/>
        public override string NickName => "Connection Types";

        /// <inheritdoc/>
        public override string Description => "Available RenraNex Connection Types";

        /// <inheritdoc/>
        public override string Category => "RenraNex";

        /// <inheritdoc/>
        public override string SubCategory => "00_Params";

        /// <inheritdoc/>
        public override GH_Exposure Exposure => GH_Exposure.senary;

    }
}
