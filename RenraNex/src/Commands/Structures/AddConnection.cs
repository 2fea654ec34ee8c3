/*
 * Adds one connection to a structure through StructureReplacingCommandBase, which supplies the
 * duplicate to modify and the undo. The Regenerate result is returned, so a failed regeneration
 * leaves the project's structure unchanged.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Connections;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(AddConnection), "RenraNex.Commands.Structures.AddConnection")]
public class AddConnection : StructureReplacingCommandBase
{
	public Connection Connection { get; set; }

	public AddConnection(Guid structureId, Connection connection)
		: base(structureId)
	{
		Connection = connection;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		AddConnections.Execute(newStructure, new[] { Connection });
		return newStructure.Regenerate();
	}
}
