/*
 * Moves chosen members out of a structure into a new structure whose name gets an X appended, and
 * reverses this on undo. Undo caches both resulting structures, so a redo puts those same objects
 * back instead of extracting again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Structures.Utilities;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(ExtractMembersFromStructure), "RenraNex.Commands.Structures.ExtractMembersFromStructure")]
public class ExtractMembersFromStructure : ICommand
{
	private Structure _originalStructure;

	private Guid _remainginStructureId;

	private Guid _extractedStructureId;

	private Structure _remainingStructure;

	private Structure _extractedStructure;

	public Guid StructureId { get; set; }

	public IEnumerable<Guid> MemberIds { get; set; }

	public ExtractMembersFromStructure(Guid structureId, IEnumerable<Guid> memberIds)
	{
		StructureId = structureId;
		MemberIds = memberIds;
	}

	public bool Execute()
	{
		Structure structure;
		Structure extractedStructure;
		if (_remainingStructure != null)
		{
			structure = _remainingStructure;
			extractedStructure = _extractedStructure;
		}
		else
		{
			// An empty member list or an unknown structure id throws before the project changes.
			if (MemberIds.Count() == 0)
			{
				throw new InvalidOperationException("No member IDs provided.");
			}
			if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var originalStructure))
			{
				throw new InvalidOperationException("Structure does not exist in project.");
			}
			_originalStructure = originalStructure;
			// Extraction works on a duplicate, which leaves _originalStructure intact for Undo.
			structure = _originalStructure.Duplicate();
			if (!StructureHelpers.ExtractMembers(structure, MemberIds, out extractedStructure))
			{
				return false;
			}
			extractedStructure.Name += "X";
		}
		// If every member was extracted, the emptied remainder is removed instead of replacing the
		// source.
		if (structure != null && structure.Members.Count > 0)
		{
			RenraNexProject.ActiveProject.Structures.Replace(structure);
		}
		else
		{
			RenraNexProject.ActiveProject.Structures.Remove(structure);
		}
		RenraNexProject.ActiveProject.Structures.Add(extractedStructure);
		// Both ids are recorded on every run, including a redo, so Undo finds whatever the last
		// Execute placed.
		_remainginStructureId = structure.Id;
		_extractedStructureId = extractedStructure.Id;
		return true;
	}

	public bool Undo()
	{
		// A missing remainder means Execute removed it, so the original is added back instead of
		// replacing it.
		if (RenraNexProject.ActiveProject.Structures.TryGet(_remainginStructureId, out var remainingStructure))
		{
			_remainingStructure = remainingStructure;
			RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
		}
		else
		{
			RenraNexProject.ActiveProject.Structures.Add(_originalStructure);
		}
		if (RenraNexProject.ActiveProject.Structures.TryGet(_extractedStructureId, out var extractedStructure))
		{
			// Cached for a redo before it is removed.
			_extractedStructure = extractedStructure;
			RenraNexProject.ActiveProject.Structures.Remove(_extractedStructureId);
		}
		return true;
	}
}
