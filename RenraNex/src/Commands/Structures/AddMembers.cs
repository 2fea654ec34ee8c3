/*
 * Inserts members into a structure, regenerates it, then registers the members with its
 * assemblies, all on the duplicate supplied by StructureReplacingCommandBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Members;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(AddMembers), "RenraNex.Commands.Structures.AddMembers")]
public class AddMembers : StructureReplacingCommandBase
{
	public List<Member> Members { get; set; }

	public AddMembers(Guid structureId, List<Member> members)
		: base(structureId)
	{
		Members = members;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		// The inserted objects come from Duplicate, not from the Members list itself.
		List<Member> memberCopies = Members.Select((Member m) => m.Duplicate()).ToList();
		global::RenraNex.Changes.Structures.AddMembers.Execute(newStructure, memberCopies, true);
		// Assemblies are updated only after a successful Regenerate; a false result leaves the
		// project's structure as it was.
		if (!newStructure.Regenerate())
		{
			return false;
		}
		AddMembersToAssemblies.Execute(newStructure, memberCopies);
		return true;
	}
}
