/*
 * Groups member leaves by the machine of each member's type. A missing type or machine gives a
 * null key, which the base labels as empty text.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Machines;
using RenraNex.Members;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops.Group
{
    [JsonDerivedType(typeof(GroupByMachine), "RenraNex.IO.Export.Trees.Ops.Group.GroupByMachine")]
    public class GroupByMachine : GroupMembersByBase<IMachine>
    {
        public GroupByMachine() : base("Machine") { }
        protected override IMachine GetKey(Member item)
        {
            return item?.MemberType?.Machine;
        }
    }
}
