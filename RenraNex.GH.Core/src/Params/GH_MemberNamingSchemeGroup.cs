/*
 * Wraps a MemberNamingSchemeGroup in Grasshopper's GH_Goo so it can flow between components. A
 * wrapper counts as valid only when its Value is non-null, and its display text comes from the
 * wrapped object's ToString.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Members.Helpers.Naming;

namespace RenraNex.GH.Core.Params
{
    public class GH_MemberNamingSchemeGroup : GH_Goo<MemberNamingSchemeGroup>
    {
        public GH_MemberNamingSchemeGroup(MemberNamingSchemeGroup memberNamingSchemeGroup)
        {
            this.Value = memberNamingSchemeGroup;
        }

        public GH_MemberNamingSchemeGroup()
        {
        }

        public override bool IsValid => this.Value is not null;

        public override string TypeName => "MemberNamingSchemeGroup";

        public override string TypeDescription => "RenraNex Member Naming Scheme Group";

        public override IGH_Goo Duplicate()
        {
            // No clone of the group is made here; the new wrapper receives this.Value as is.
            return new GH_MemberNamingSchemeGroup(this.Value);
        }

        public override string ToString()
        {
            return this.Value.ToString();
        }

    }
}
