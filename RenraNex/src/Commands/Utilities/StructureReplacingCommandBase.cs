using System;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Utilities;

/// <summary>
/// Edits a duplicate of a structure and swaps it in, keeping the original for Undo.
/// </summary>
public abstract class StructureReplacingCommandBase : ICommand
{
	private Structure _originalStructure;

	private Structure _executedStructure;

	public Guid StructureId { get; set; }

	public StructureReplacingCommandBase(Guid structureId)
	{
		StructureId = structureId;
	}

	protected abstract bool ModifyStructure(Structure structure);

	public bool Execute()
	{
		if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var currentStructure))
		{
			throw new InvalidOperationException("Structure does not exist in project.");
		}
		// On redo a stored result is reapplied as a fresh duplicate instead of running
		// ModifyStructure again; after undoing a removal none is stored, so it runs again.
		if (_executedStructure != null)
		{
			RenraNexProject.ActiveProject.Structures.Replace(_executedStructure.Duplicate());
			return true;
		}
		_originalStructure = currentStructure;
		Structure structure = currentStructure.Duplicate();
		if (!ModifyStructure(structure))
		{
			// Cleared so Undo returns false for a command that changed nothing.
			_originalStructure = null;
			return false;
		}
		// A structure left with no members is removed rather than kept empty.
		if (structure.Members.Count > 0)
		{
			RenraNexProject.ActiveProject.Structures.Replace(structure);
		}
		else
		{
			RenraNexProject.ActiveProject.Structures.Remove(structure);
		}
		return true;
	}

	public bool Undo()
	{
		if (_originalStructure != null)
		{
			if (!RenraNexProject.ActiveProject.Structures.TryGet(StructureId, out var currentStructure))
			{
				// Execute removed the structure (no members left), so the original is added back.
				RenraNexProject.ActiveProject.Structures.Add(_originalStructure);
				return true;
			}
			// Captures the current state so a later redo can restore it.
			_executedStructure = currentStructure;
			RenraNexProject.ActiveProject.Structures.Replace(_originalStructure);
			return true;
		}
		return false;
	}
}
