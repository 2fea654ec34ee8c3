/*
 * Wraps an IMemberModifier for Grasshopper data flow; it is valid only while a modifier is held
 * and has no conversions beyond the GH_Goo defaults.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Builders;

namespace RenraNex.GH.Core.Params
{
    public class GH_RegionMemberModifier : GH_Goo<IMemberModifier>
    {
        #region Properties
        public override bool IsValid => Value != null;
        public override string TypeName => "Member Modifier";
        public override string TypeDescription => "Member Modifier";
        #endregion

        #region Constructors
        public GH_RegionMemberModifier() { }
        public GH_RegionMemberModifier(IMemberModifier modifier)
        {
            this.Value = modifier;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The copy receives the same modifier object rather than a duplicate of it.
        /// </summary>
        public override IGH_Goo Duplicate() => new GH_RegionMemberModifier(Value);
        public override string ToString() => Value.ToString();
        #endregion
    }
}
