/*
 * Upserts members by id. Members whose id the structure already holds go through ReplaceMembers,
 * and the rest go through AddMembers. Both groups are then passed to AddMembersToAssemblies for
 * assembly placement.
 */
using System;
using System.Collections.Generic;
using STUDIO.Core.Extensions;
using RenraNex.Commands;
using System.Linq;
using RenraNex.Members;

namespace RenraNex.Structures.Changes
{
	public class AddOrReplaceMembers : Change<Structure>
	{
		public IEnumerable<Member> Members { get; set; }

		public AddOrReplaceMembers(IEnumerable<Member> members)
		{
			this.Members = members;
		}

        public override void Apply(Structure value)
		{
			HashSet<Guid> idHash = value.MemberIds.ToHashSet();
			List<Member> existingMembers = this.Members.Where(m => idHash.Contains(m.Id)).ToList();
			// Except also drops duplicate entries, so a new member listed twice is added once.
			List<Member> newMembers = this.Members.Except(existingMembers).ToList();

			ReplaceMembers.Execute(value, existingMembers);
			AddMembers.Execute(value, newMembers);
			AddMembersToAssemblies.Execute(value, newMembers.Concat(existingMembers));
        }
	}
}
