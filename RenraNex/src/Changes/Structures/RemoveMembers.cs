/*
 * Deletes members from a structure along with their connections and any assembly they leave empty.
 * Apply picks members by an optional condition, and null selects all. The id and collection
 * overloads all end in the single-member Execute.
 */
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Conditions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNex.Changes.Structures
{
    public class RemoveMembers : Change<Structure>
    {
        public ICondition<Member> Condition { get; set; }

        public RemoveMembers(ICondition<Member> condition = null)
        {
            Condition = condition;
        }

        public override void Apply(Structure structure)
        {
            var filteredMembers = Condition is null ? structure.Members : structure.Members.Where(Condition.Check);
            Execute(structure, filteredMembers);
        }

        /// <summary>
        /// A null member does nothing. The steps run in order: connections first, then assembly
        /// membership, then the member itself.
        /// </summary>
        public static void Execute(Structure structure, Member member)
        {
            if (member is null) return;

            // Remove the member's connections
            foreach (Guid connectionId in member.ConnectionIds.ToList())
            {
                // The id overload throws if a listed connection id is missing from the structure.
                // The list copy is needed because each removal also takes the id out of
                // member.ConnectionIds.
                RemoveConnections.Execute(structure, connectionId);
            }

            // Remove the member from its assembly
            member.Assembly?.MemberIds.Remove(member.Id);

            // Remove the assembly itself in case it's empty
            if (member.Assembly?.MemberIds.Count == 0)
            {
                // An assembly whose last member was just removed is dropped, so no empty assembly
                // stays in the structure.
                structure.Assemblies.Remove(member.Assembly.Id);
            }

            // Remove the member from the structure
            structure.Members.Remove(member.Id);
        }

        /// <summary>
        /// Throws InvalidOperationException for an id that is not in the structure.
        /// </summary>
        public static void Execute(Structure structure, Guid memberId)
        {
            if (!structure.Members.TryGet(memberId, out var member))
            {
                throw new InvalidOperationException("Member does not exist in structure.");
            }

            Execute(structure, member);
        }

        /// <summary>
        /// Members are copied to a list first, since removal shrinks structure.Members, which Apply
        /// may pass in as a lazy view.
        /// </summary>
        public static void Execute(Structure structure, IEnumerable<Member> members)
        {
            foreach (var member in members.ToList())
            {
                Execute(structure, member);
            }
        }

        public static void Execute(Structure structure, IEnumerable<Guid> memberIds)
        {
            foreach (Guid memberId in memberIds.ToList())
            {
                Execute(structure, memberId);
            }
        }
    }
}
