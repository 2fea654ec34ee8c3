/*
 * Removes the connections that lie wholly within a chosen set of members of a duplicated
 * structure, then regenerates it. The base class swaps the result into the project and keeps the
 * original for Undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(DisconnectMembers), "RenraNex.Commands.Structures.DisconnectMembers")]
public class DisconnectMembers : StructureReplacingCommandBase
{
	public IEnumerable<Guid> MemberIds { get; set; }

	public DisconnectMembers(Guid structureId, IEnumerable<Guid> memberIds)
		: base(structureId)
	{
		MemberIds = memberIds;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		List<Member> members = new List<Member>();
		foreach (Guid memberId in MemberIds)
		{
			// Every id must belong to the structure, otherwise the command throws.
			if (!newStructure.Members.TryGet(memberId, out var member))
			{
				throw new InvalidOperationException("Member does not exist in structure.");
			}
			members.Add(member);
		}
		// A connection is removed only if every member it joins is in the selection, so a link
		// from a selected member to an unselected one stays: selecting A and B removes an A–B
		// connection but keeps A–C.
		HashSet<Guid> memberIdSet = new HashSet<Guid>(MemberIds);
		// Distinct keeps a connection shared by two selected members from being removed twice.
		IEnumerable<Connection> oldConnections = from c in members.SelectMany((Member m) => m.Connections).Distinct()
			where c.MemberIds.All((Guid id) => memberIdSet.Contains(id))
			select c;
		RenraNex.Changes.Structures.RemoveConnections.Execute(newStructure, oldConnections);
		return newStructure.Regenerate();
	}
}
