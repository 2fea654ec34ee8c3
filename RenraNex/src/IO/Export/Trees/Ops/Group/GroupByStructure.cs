/*
 * Groups member leaves by the structure each member belongs to, labelling each group with the
 * structure's name, or empty text for a null key.
 */
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Structures;
using System.Text.Json.Serialization;

namespace RenraNex.IO.Export.Trees.Ops.Group
{
    [JsonDerivedType(typeof(GroupByStructure), "RenraNex.IO.Export.Trees.Ops.Group.GroupByStructure")]
    public class GroupByStructure : GroupMembersByBase<Structure>
    {
        public GroupByStructure() : base("Structure") { }

        protected override Structure GetKey(Member item)
        {
            return item?.Structure;
        }
    }
}
