/*
 * Groups member leaves by member type, using type names as labels. A member without a type gets a
 * null key and an empty label.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops.Group
{
    [JsonDerivedType(typeof(GroupByMemberType), "RenraNex.IO.Export.Trees.Ops.Group.GroupByMemberType")]
    public class GroupByMemberType : GroupMembersByBase<IMemberType>
    {
        public GroupByMemberType() : base("MemberType") { }

        protected override IMemberType GetKey(Member item)
        {
            return item?.MemberType;
        }
    }
}
