/*
 * Applies each AddOperation to every member of a duplicated structure, which the base class then
 * swaps into the project. Unlike the other structure edits here, it does not regenerate the
 * structure.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Changes.Members;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(AddOperations), "RenraNex.Commands.Structures.AddOperations")]
public class AddOperations : StructureReplacingCommandBase
{
	public List<AddOperation> OperationGenerators { get; set; }

	public AddOperations(Guid structureId, List<AddOperation> operationGenerators)
		: base(structureId)
	{
		OperationGenerators = operationGenerators;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		// Operations run in list order, each over all members, so 2 operations and 3 members give
		// 6 Apply calls.
		foreach (AddOperation operationGenerator in OperationGenerators)
		{
			foreach (RenraNex.Members.Member member in newStructure.Members)
			{
				operationGenerator.Apply(member);
			}
		}
		return true;
	}
}
