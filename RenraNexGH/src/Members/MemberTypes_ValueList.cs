/*
 * Adds a Grasshopper value list of IMemberType assets. The listing comes from
 * AssetValueListBase<IMemberType>; this class only sets the identity, labels and ribbon placement.
 */
using RenraNexGH.Base;
using RenraNex.Members;
using Grasshopper.Kernel;
using System;

namespace RenraNexGH.Members
{
    public class MemberTypes_ValueList : AssetValueListBase<IMemberType>
    {
        /// <summary>
        /// Saved definitions find this component by its GUID, so it must stay fixed.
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
