/*
 * Groups member leaves by the assembly each member belongs to, using the base's
 * IdentifiableComparer and the assembly name as the group label.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Members;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops.Group
{
    [JsonDerivedType(typeof(GroupByAssembly), "RenraNex.IO.Export.Trees.Ops.Group.GroupByAssembly")]
    public class GroupByAssembly : GroupMembersByBase<IAssembly>
    {
        public GroupByAssembly() : base("Assembly") { }

        protected override IAssembly GetKey(Member item)
        {
            return item?.Assembly;
        }
    }
}
