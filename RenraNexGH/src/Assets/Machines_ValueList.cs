/*
 * Offers the available machines as a Grasshopper value list. The listing behaviour is inherited
 * from the generic asset list base, so this class only sets identity, labels, tab placement and
 * toolbar group.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using RenraNex;
using RenraNex.GH.Core.Params;
using RenraNex.Machines;
using System;

namespace RenraNexGH.Assets
{
    public class Machines_ValueList : AssetValueListBase<IMachine>
    {
        /// <summary>
        /// Saved Grasshopper definitions find this component by its GUID. Changing it would stop
        /// existing files from loading this list.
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
