/*
 * Wraps a MemberSetup and builds one from a member type, a member type id string or an integer
 * priority; each conversion creates a fresh setup that sets only that one property.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Regions.Utility;
using System;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberSetup : GH_Goo<MemberSetup>
    {
        #region Properties
        public override bool IsValid => this.Value != null;
        public override string TypeName => "Member Setup";
        public override string TypeDescription => "Member Setup";
        #endregion

        #region Constructors
        public GH_MemberSetup() { }
        public GH_MemberSetup(MemberSetup memberSetup)
        {
            this.Value = memberSetup;
        }
        #endregion

        #region Methods
        public override IGH_Goo Duplicate() => new GH_MemberSetup(Value);
        public override bool CastFrom(object source)
        {
            if(source == null)
            {
                return false;
            }

            // A member type wrapper that holds no type still converts, storing Guid.Empty as the
            // id.
            if (source is GH_MemberType memberType)
            {
                this.Value = new MemberSetup
                {
                   MemberTypeId = memberType.Value?.Id ?? Guid.Empty
                };
                return true;
            }

            // Text that is not a valid Guid, such as "abc", matches neither this test nor the
            // integer test below, so the cast returns false.
            if (source is GH_String memberTypeStringId && Guid.TryParse(memberTypeStringId.Value, out Guid id))
            {
                this.Value = new MemberSetup
                {
                    MemberTypeId = id
                };
                return true;
            }

            if (source is GH_Integer priorityInteger)
            {
                this.Value = new MemberSetup
                {
                    Priority = priorityInteger.Value
                };
                return true;
            }

            // Null and any unlisted source return false without consulting the base conversion.
            return false;
        }
        public override string? ToString() => Value.ToString();
        #endregion
    }
}
