/*
 * Reverses the normal of one member in a duplicated structure, then regenerates it. The base class
 * swaps the result into the project and keeps the original for Undo.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(FlipMemberNormal), "RenraNex.Commands.Structures.FlipMemberNormal")]
public class FlipMemberNormal : StructureReplacingCommandBase
{
	public Guid MemberId { get; set; }

	public FlipMemberNormal(Guid structureId, Guid memberId)
		: base(structureId)
	{
		MemberId = memberId;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		if (!newStructure.Members.TryGet(MemberId, out var member))
		{
			throw new InvalidOperationException("Could not find member with the given ID in the structure.");
		}
		// Negating the normal of every segment reverses the member's facing.
		foreach (RenraNex.Members.MemberSegment segment in member.Axis.Segments)
		{
			segment.Normal *= -1.0;
		}
		// A failed regenerate returns false, so the base class leaves the project's structure
		// unreplaced.
		return newStructure.Regenerate();
	}
}
