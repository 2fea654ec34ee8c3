/*
 * Applies extendable-detail setups to a duplicate of the structure, which
 * StructureReplacingCommandBase then puts in place of the original.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands.Utilities;
using RenraNex.Stud.Functions.AddExtendableDetails;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(AddExtensionDetail), "RenraNex.Commands.Structures.AddExtensionDetail")]
public class AddExtensionDetail : StructureReplacingCommandBase
{
	public List<ExtendableDetailSetup> Setups { get; set; }

	public AddExtensionDetail(Guid structureId, List<ExtendableDetailSetup> setups)
		: base(structureId)
	{
		Setups = setups;
	}

	protected override bool ModifyStructure(Structure structure)
	{
		// No Regenerate call follows, and success is reported unless Apply throws, so the base
		// then replaces the stored structure, or removes it if it has no members.
		new global::RenraNex.Stud.Functions.AddExtendableDetails.AddExtendableDetail(Setups).Apply(structure);
		return true;
	}
}
