/*
 * Wraps an IMemberType as a Grasshopper asset value, valid only while a type is held; Duplicate
 * passes the same type to a new wrapper.
 */
using RenraNex.Members;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberType : GH_AssetBase<IMemberType>
    {
        public GH_MemberType()
        {
        }

        public GH_MemberType(IMemberType membertype)
        {
            Value = membertype;
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "MemberType";

        public override string TypeDescription => "RenraNex Member Type";

        public override Grasshopper.Kernel.Types.IGH_Goo Duplicate() => new GH_MemberType(Value);

        public override bool CastFrom(object source)
        {
            // Null is refused here; all other sources go to GH_AssetBase's conversion.
            if (source == null)
            {
                return false;
            }

            return base.CastFrom(source);
        }
    }
}
