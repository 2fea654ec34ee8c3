/*
 * Wraps an IPack and is valid only while one is held.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Strategies.Packs;

namespace RenraNex.GH.Core.Params
{
    public class GH_Pack : GH_Goo<IPack>
    {
        #region Properties
        public override bool IsValid => Value != null;
        public override string TypeName => "Pack";
        public override string TypeDescription => "Pack";
        #endregion

        #region Constructors
        public GH_Pack() { }
        /// <summary>
        /// This constructor stores the pack through the GH_Goo base constructor rather than
        /// assigning Value directly.
        /// </summary>
        public GH_Pack(IPack pack): base(pack){ }
        #endregion

        #region Methods
        public override IGH_Goo Duplicate() => new GH_Pack(Value);
        /// <summary>
        /// With no pack held, the text reads "Null Pack" instead of failing.
        /// </summary>
        public override string ToString() => Value?.ToString() ?? "Null " + TypeName;
        #endregion
    }
}
