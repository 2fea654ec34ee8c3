using Grasshopper.Kernel;
using RenraNexGH.Base;
using RenraNex.Machines;
using System;

namespace RenraNexGH.Utility
{
    /// <summary>
    /// Value list whose items are the IMachine assets supplied by the base class, shown under
    /// RenraNex &gt; 00_Params.
    /// </summary>
    public class Machines_ValueList : AssetValueListBase<IMachine>
    {
        /// <summary>
        /// Identifies this component in saved files; changing it breaks documents that already
        /// contain the list.
        /// </summary>
        public override Guid ComponentGuid => new Guid("d823a0d4-b75e-4c6e-84c4-7c03fabcf6af");

        /// <summary>
        /// User facing name of the list
        /// </summary>
        public override string Name => "Machines";

        public override string NickName => "Machines";

        /// <summary>
        /// Tool tip for the list.
        /// </summary>
        public override string Description => "Available RenraNex Machines";

        public override string Category => "RenraNex";

        public override string SubCategory => "00_Params";

        /// <summary>
        /// Where this ValueList will appear in the palette
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;
    }
}
