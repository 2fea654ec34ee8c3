/*
 * Wraps a MemberBuilder so it can travel between Grasshopper components, and turns incoming member
 * types, GUID text or integers into a new builder. Any other input, including null, makes CastFrom
 * return false.
 */
using Grasshopper.Kernel.Types;
using RenraNex.Members;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberBuilder : GH_Goo<MemberBuilder>
    {
        public override bool IsValid => this.Value != null;

        public override string TypeName => "Member Builder";

        public override string TypeDescription => "Member Builder";

        public GH_MemberBuilder() : base() { }

        public GH_MemberBuilder(MemberBuilder memberBuilder) : base(memberBuilder) { }

        public override IGH_Goo Duplicate() => new GH_MemberBuilder(this.Value);
        
        public override bool CastFrom(object source)
        {
            if (source == null)
                return false;

            // A member type whose own value is null gives a builder with Guid.Empty as its type
            // id.
            if (source is GH_MemberType t)
            {
                this.Value = new MemberBuilder
                {
                    MemberTypeId = t.Value?.Id ?? System.Guid.Empty
                };

                return true;
            }

            // Text that does not parse as a GUID falls through to the later checks and ends in
            // false.
            if (source is GH_String strT && System.Guid.TryParse(strT.Value, out var guid))
            {
                this.Value = new MemberBuilder
                {
                    MemberTypeId = guid
                };
                return true;
            }

            // An integer sets only Priority, so for 3 the builder keeps its default MemberTypeId.
            if (source is GH_Integer intP)
            {
                this.Value = new MemberBuilder
                {
                    Priority = intP.Value
                };

                return true;
            }

            return false;
        }

        public override string ToString() => this.Value.ToString();
    }
}
