/*
 * Exposes the available member type assets as a Grasshopper value list. Listing comes from
 * AssetValueListBase for IMemberType, and this class only sets identity, labels and placement in
 * the senary tier of 00_Params.
 */
using Grasshopper.Kernel;
using RenraNex.Members;
using System;

namespace RenraNex.GH.Assets
{
    /// <summary>
    /// Gets a value list of available member types
    /// </summary>
    public class MemberTypes_ValueList : AssetValueListBase<IMemberType>
    {
        /// <summary>
        /// Saved definitions refer to the component by this id, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("b2a37352-a908-426b-a161-c68106bb65af");

        public override string Name => "Member Types";

        public override string NickName => "Member Types";

        public override string Description => "Available RenraNex Member Types";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
