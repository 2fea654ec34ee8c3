/*
 * Replaces a structure's assemblies with ones produced by NormalInPlane_FrameGenerator from its
 * members, on the duplicate from StructureReplacingCommandBase.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Commands.Utilities;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(GenerateAssemblies), "RenraNex.Commands.Structures.GenerateAssemblies")]
public class GenerateAssemblies : StructureReplacingCommandBase
{
	public GenerateAssemblies(Guid structureId)
		: base(structureId)
	{
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		IEnumerable<IAssembly> assemblies = new NormalInPlane_FrameGenerator().GenerateAssemblies(newStructure.Members);
		// The old assemblies are dropped first. Each generated assembly then stamps its id on
		// every member it lists and gets the structure as its parent.
		newStructure.Assemblies.Clear();
		foreach (IAssembly assembly in assemblies)
		{
			foreach (Guid memberId in assembly.MemberIds)
			{
				newStructure.Members[memberId].AssemblyId = assembly.Id;
			}
			newStructure.Assemblies.Add(assembly);
			assembly.Parent = newStructure;
		}
		return true;
	}
}
