/*
 * Wraps a MemberTransform for Grasshopper data flow; it is valid only while a transform is held
 * and has no conversions of its own.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Members.Transforms;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberTransform : GH_Goo<MemberTransform>
    {
        #region Properties
        public override bool IsValid => Value != null;
        public override string TypeName => "Member Transform";
        public override string TypeDescription => "Member Transform";
        #endregion

        #region Constructors
        public GH_MemberTransform() { }
        public GH_MemberTransform(MemberTransform memberTransform)
        {
            Value = memberTransform;
        }
        #endregion

        #region Methods
        public override IGH_Goo Duplicate() => new GH_MemberTransform(Value);
        /// <summary>
        /// When no transform is held, the text falls back to the type name "Member Transform"
        /// instead of failing.
        /// </summary>
        public override string? ToString() => Value?.ToString() ?? TypeName;
        #endregion
    }
}
