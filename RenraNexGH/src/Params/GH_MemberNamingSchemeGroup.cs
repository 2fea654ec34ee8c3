/*
 * Wraps a member naming scheme group so it can travel through Grasshopper wires. It has no casts;
 * Duplicate passes on the same group object, and ToString forwards to the group's own text.
 */
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Types.Transforms;
using Rhino.Geometry;
using STUDIO.Core.Geometry;
using STUDIO.Core.Interfaces.Geometry;

using STUDIO.RhinoCommon.Extensions;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;

namespace RenraNexGH.Params
{
    public class GH_MemberNamingSchemeGroup : GH_Goo<MemberNamingSchemeGroup>
    {
        public GH_MemberNamingSchemeGroup(MemberNamingSchemeGroup memberNamingSchemeGroup)
        {
            this.Value = memberNamingSchemeGroup;
        }
        public GH_MemberNamingSchemeGroup() { }

        public override bool IsValid => Value != null;
        public override string TypeName => "MemberNamingSchemeGroup";
        public override string TypeDescription => "RenraNex Member Naming Scheme Group";

        public override IGH_Goo Duplicate()
        {
            return new GH_MemberNamingSchemeGroup(Value);
        }

        public override string ToString()
        {
            // There is no null check, so calling this on an empty wrapper with no group throws.
            return Value.ToString();
        }
    }
}
