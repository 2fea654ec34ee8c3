/*
 * Merges several project structures into one named structure and reverses the merge on undo.
 * Execute keeps the original Structure objects, so Undo restores them as they were and a redo
 * finds them again by StructureIds.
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
[JsonDerivedType(typeof(CombineStructures), "RenraNex.Commands.Structures.CombineStructures")]
public class CombineStructures : ICommand
{
	private List<Structure> _originalStructures;

	private Guid _combinedStructureId;

	public List<Guid> StructureIds { get; set; }

	public string CombinedStructureName { get; set; }

	public CombineStructures(List<Guid> structureIds, string combinedStructureName)
	{
		// ToList takes a snapshot, so later edits to the caller's list do not change which
		// structures are combined.
		StructureIds = structureIds.ToList();
		CombinedStructureName = combinedStructureName;
	}

	public bool Execute()
	{
		_originalStructures = new List<Structure>();
		// All ids are resolved before anything is removed, so a missing structure throws while the
		// project is still unchanged.
		foreach (Guid structureId in StructureIds)
		{
			if (!RenraNexProject.ActiveProject.Structures.TryGet(structureId, out var existingStructure))
			{
				throw new InvalidOperationException("Structure does not exist in project.");
			}
			_originalStructures.Add(existingStructure);
		}
		Structure structure = StructureHelpers.CombineStructures(_originalStructures, CombinedStructureName);
		// Kept for Undo, which removes the merged structure by this id.
		_combinedStructureId = structure.Id;
		foreach (Structure originalStructure in _originalStructures)
		{
			RenraNexProject.ActiveProject.Structures.Remove(originalStructure);
		}
		RenraNexProject.ActiveProject.Structures.Add(structure);
		return true;
	}

	public bool Undo()
	{
		RenraNexProject.ActiveProject.Structures.Remove(_combinedStructureId);
		foreach (Structure originalStructure in _originalStructures)
		{
			RenraNexProject.ActiveProject.Structures.Add(originalStructure);
		}
		return true;
	}
}
