/*
 * Connects a chosen set of members within one structure, using a given connection type and the
 * project tolerances, on the duplicate from StructureReplacingCommandBase. Success is reported
 * once the connection step returns.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using STUDIO.Core.Conditions.Identifiables;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Commands.Utilities;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(ConnectMembers), "RenraNex.Commands.Structures.ConnectMembers")]
public class ConnectMembers : StructureReplacingCommandBase
{
	public IEnumerable<Guid> MemberIds { get; private set; }

	public Guid ConnectionTypeId { get; private set; }

	public ConnectMembers(Guid structureId, IEnumerable<Guid> memberIds, Guid connectionTypeId)
		: base(structureId)
	{
		MemberIds = memberIds;
		ConnectionTypeId = connectionTypeId;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		// Resolved from the project, or else from TypeLibrary and added to the project. An unknown
		// id throws before the structure changes.
		if (!RenraNexProject.ActiveProject.ConnectionTypes.TryGet(ConnectionTypeId, out var connectionType))
		{
			connectionType = TypeLibrary.Instance.ConnectionTypes.Get(ConnectionTypeId);
			if (connectionType == null)
			{
				throw new InvalidOperationException("Could not find connection type.");
			}
			RenraNexProject.ActiveProject.AddAsset<IConnectionType>(connectionType);
		}
		// This check stops the command from adding a duplicate id: connecting twice with the same
		// type adds the id only the first time.
		if (!newStructure.ConnectionTypeIds.Contains(ConnectionTypeId))
		{
			newStructure.ConnectionTypeIds.Add(ConnectionTypeId);
		}
		double distanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
		double angularTolerance = RenraNexProject.ActiveProject.AngularTolerance;
		// The connection step receives the whole structure and the project tolerances; only the
		// members in MemberIds are connected.
		new global::RenraNex.Changes.Structures.ConnectMembers(connectionType, distanceTolerance, angularTolerance, new HasId(MemberIds.ToList())).Apply(newStructure);
		return true;
	}
}
