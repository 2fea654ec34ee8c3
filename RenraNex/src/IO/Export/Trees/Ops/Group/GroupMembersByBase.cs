/*
 * A shared base for grouping member leaves by a key object. The op name comes from the level name,
 * so "Machine" gives "Group By Machine". Keys are compared with IdentifiableComparer, and labels
 * are key names, with empty text for null.
 */
using STUDIO.Core.DataStructures.Trees.Ops.Group;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Members;
using RenraNex.Projects;
using System.Collections.Generic;

namespace RenraNex.IO.Export.Trees.Ops.Group
{
    public abstract class GroupMembersByBase<TKey> : GroupLeaves<Member, TKey> where TKey : class, IRenraNexObject
    {
        protected GroupMembersByBase(string levelName) : base("Group By " + levelName, levelName) { }

        protected override IEqualityComparer<TKey> InitializeKeyComparer()
        {
            return new IdentifiableComparer<TKey>();
        }

        protected override string GetLabel(TKey key)
        {
            return key?.Name ?? "";
        }
    }
}
