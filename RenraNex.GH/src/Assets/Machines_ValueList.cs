/*
 * Exposes the available machine assets as a Grasshopper value list. The list itself comes from
 * AssetValueListBase for IMachine; this class supplies only identity, naming and ribbon placement.
 */
using Grasshopper.Kernel;
using RenraNex.Machines;
using System;

namespace RenraNex.GH.Assets
{
    public class Machines_ValueList : AssetValueListBase<IMachine>
    {
        /// <summary>
        /// Grasshopper stores this id in saved definitions, so changing it stops existing files
        /// from finding the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d823a0d4-b75e-4c6e-84c4-7c03fabcf6af");

        public override string Name => "Machines";

        public override string NickName => "Machines";

        public override string Description => "Available RenraNex Machines";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
