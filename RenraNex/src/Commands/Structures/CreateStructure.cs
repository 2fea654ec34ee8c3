/*
 * Builds a new structure from members, connections, assemblies and type ids and adds it to the
 * active project; undo removes it. Undo keeps the removed Structure object so that a redo adds
 * that same object back, with the same id, instead of building again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Assemblies;
using RenraNex.Connections;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(CreateStructure), "RenraNex.Commands.Structures.CreateStructure")]
public class CreateStructure : ICommand
{
	/// <summary>
	/// Set on the first successful Execute; Undo uses it to find the structure to remove.
	/// </summary>
	private Guid _createdStructureId;

	private Structure _createdStructure;

	public string Name { get; set; }

	public IEnumerable<Member> Members { get; set; }

	public IEnumerable<Connection> Connections { get; set; }

	public IEnumerable<IAssembly> Assemblies { get; set; }

	public IEnumerable<Guid> MemberTypeIds { get; set; }

	public IEnumerable<Guid> ConnectionTypeIds { get; set; }

	[JsonConstructor]
	public CreateStructure(string name, IEnumerable<Member> members, IEnumerable<Connection> connections, IEnumerable<IAssembly> assemblies, IEnumerable<Guid> memberTypeIds, IEnumerable<Guid> connectionTypeIds)
	{
		Name = name;
		Members = members;
		Connections = connections;
		Assemblies = assemblies;
		MemberTypeIds = memberTypeIds;
		ConnectionTypeIds = connectionTypeIds;
	}

	public bool Execute()
	{
		// Missing member and connection types are fetched from TypeLibrary and added to the
		// project first. The builder steps below index the project collections by these ids and
		// depend on this step. It also runs on redo, before the early return.
		foreach (Guid memberTypeId in MemberTypeIds)
		{
			if (!RenraNexProject.ActiveProject.MemberTypes.Contains(memberTypeId))
			{
				global::RenraNex.Members.IMemberType memberType = TypeLibrary.Instance.MemberTypes.Get(memberTypeId);
				RenraNexProject.ActiveProject.AddAsset<global::RenraNex.Members.IMemberType>(memberType);
			}
		}
		foreach (Guid connectionTypeId in ConnectionTypeIds)
		{
			if (!RenraNexProject.ActiveProject.ConnectionTypes.Contains(connectionTypeId))
			{
				IConnectionType connectionType = TypeLibrary.Instance.ConnectionTypes.Get(connectionTypeId);
				RenraNexProject.ActiveProject.AddAsset<IConnectionType>(connectionType);
			}
		}
		if (_createdStructure != null)
		{
			RenraNexProject.ActiveProject.Structures.Add(_createdStructure);
			return true;
		}
		StructureBuilder structureBuilder = new StructureBuilder();
		// An empty name skips SetStructureName and leaves the builder's own naming in effect.
		if (Name != string.Empty)
		{
			structureBuilder.SetStructureName(Name);
		}
		if (Members.Any())
		{
			// Members, connections and assemblies are passed in through Duplicate, not as the
			// command's own collections.
			structureBuilder.AddMembers(Members.Select((Member o) => o.Duplicate()));
		}
		if (Connections.Any())
		{
			structureBuilder.AddConnections(Connections.Select((Connection o) => o.Duplicate()));
		}
		if (Assemblies.Any())
		{
			structureBuilder.AddAssemblies(Assemblies.Select((IAssembly o) => o.Duplicate()));
		}
		if (MemberTypeIds.Any())
		{
			structureBuilder.AddMemberTypes(MemberTypeIds.Select((Guid id) => RenraNexProject.ActiveProject.MemberTypes[id]));
		}
		if (ConnectionTypeIds.Any())
		{
			structureBuilder.AddConnectionTypes(ConnectionTypeIds.Select((Guid id) => RenraNexProject.ActiveProject.ConnectionTypes[id]));
		}
		Structure structure = structureBuilder.GetStructure();
		// If the builder returns null, Execute returns false and no structure is added; any types
		// added above stay in the project.
		if (structure != null)
		{
			RenraNexProject.ActiveProject.Structures.Add(structure);
			_createdStructureId = structure.Id;
			return true;
		}
		return false;
	}

	public bool Undo()
	{
		if (RenraNexProject.ActiveProject.Structures.TryGet(_createdStructureId, out var createdStructure))
		{
			_createdStructure = createdStructure;
			RenraNexProject.ActiveProject.Structures.Remove(_createdStructureId);
			return true;
		}
		return false;
	}
}
