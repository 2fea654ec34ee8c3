/*
 * Renames a structure's members with MemberBestPracticizer, with an optional prefix, on the
 * duplicate from StructureReplacingCommandBase.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies.Helpers;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(ApplyStandardNaming), "RenraNex.Commands.Structures.ApplyStandardNaming")]
public class ApplyStandardNaming : StructureReplacingCommandBase
{
	public bool IncludePrefix { get; set; }

	public double VerticalCutoff { get; set; }

	public ApplyStandardNaming(Guid structureId, bool includePrefix, double verticalCutoff)
		: base(structureId)
	{
		IncludePrefix = includePrefix;
		VerticalCutoff = verticalCutoff;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		new MemberBestPracticizer(IncludePrefix).Apply(newStructure);
		// Regenerate's result is not checked; the command reports success whenever Apply and
		// Regenerate return without throwing.
		newStructure.Regenerate();
		return true;
	}
}
