/*
 * Prunes a structure's type id lists. Depending on the options, it drops member type ids that no
 * member uses and connection type ids that no connection uses. The members and connections
 * themselves are not changed.
 */
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using STUDIO.Core.Messaging;
using System.Collections.Generic;
using System.Linq;
using System;

namespace RenraNex.Structures.Changes
{
	public record CleanStructureOptions(bool RemoveUnusedMemberTypes = true, bool RemoveUnusedConnectionTypes = true);

	public class CleanStructure : Change<Structure>
	{
		/// <summary>
		/// Both options default to true, so the parameterless constructor cleans both lists; the
		/// attributed constructor is the one JSON deserialization uses.
		/// </summary>
		public CleanStructureOptions Options { get; } = new CleanStructureOptions();

		public CleanStructure() : base() { }

		[System.Text.Json.Serialization.JsonConstructorAttribute]
		public CleanStructure(CleanStructureOptions options) : base()
		{
			this.Options = options;
		}

		public override void Apply(Structure value)
		{
			if (this.Options.RemoveUnusedMemberTypes)
			{
				RemoveUnusedMemberTypes(value);
			}

			if (this.Options.RemoveUnusedConnectionTypes)
			{
				RemoveUnusedConnectionTypes(value);
			}
		}

		private void RemoveUnusedMemberTypes(Structure value)
		{
			HashSet<Guid> usedTypes = value.Members.Select(m => m.MemberTypeId).Distinct().ToHashSet();
			// Where keeps the surviving ids in their original order, so ids [A, B, C] with only C
			// and A in use become [A, C].
			value.MemberTypeIds = value.MemberTypeIds.Where(usedTypes.Contains).ToList();
		}

		private void RemoveUnusedConnectionTypes(Structure value)
		{
			HashSet<Guid> usedTypes = value.Connections.Select(c => c.ConnectionTypeId).Distinct().ToHashSet();
			value.ConnectionTypeIds = value.ConnectionTypeIds.Where(usedTypes.Contains).ToList();
		}
	}
}
