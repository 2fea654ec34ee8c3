/*
 * Offers the available member types as a Grasshopper value list. The generic asset list base
 * supplies the entries; this class only gives identity, labels and placement.
 */
using RenraNex;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using System;

namespace RenraNexGH.Assets
{
    public class MemberTypes_ValueList : AssetValueListBase<IMemberType>
    {
        public override Guid ComponentGuid => new Guid("b2a37352-a908-426b-a161-c68106bb65af");
        public override string Name => "Member Types";
        public override string NickName => "Member Types";
        public override string Description => "Available RenraNex Member Types";
        public override string Category => "RenraNex";
        public override string SubCategory => "00_Params";
        /// <summary>
        /// Senary puts the list in the sixth toolbar group of the 00_Params subcategory, the same
        /// group the other asset lists use.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.senary;
    }
}
