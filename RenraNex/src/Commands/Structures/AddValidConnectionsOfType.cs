/*
 * Connects members across a whole structure with one connection type, using the project's distance
 * and angular tolerances, on the duplicate from StructureReplacingCommandBase.
 */
using System;
using System.Text.Json.Serialization;
using STUDIO.Core.Utility.Interfaces;
using RenraNex.Changes.Structures;
using RenraNex.Commands.Utilities;
using RenraNex.Connections;
using RenraNex.Projects;
using RenraNex.Structures;

namespace RenraNex.Commands.Structures;

[Serializable]
[JsonDerivedType(typeof(AddValidConnectionsOfType), "RenraNex.Commands.Structures.AddValidConnectionsOfType")]
public class AddValidConnectionsOfType : StructureReplacingCommandBase
{
	public Guid ConnectionTypeId { get; set; }

	public AddValidConnectionsOfType(Guid structureId, Guid connectionTypeId)
		: base(structureId)
	{
		ConnectionTypeId = connectionTypeId;
	}

	protected override bool ModifyStructure(Structure newStructure)
	{
		// The type is looked up in the project first, then in TypeLibrary. A type found in the
		// library is added to the project assets, so later lookups find it there. An unknown id
		// throws, and CommandManager reports that as a failure before the structure is touched.
		if (!RenraNexProject.ActiveProject.ConnectionTypes.TryGet(ConnectionTypeId, out var connectionType))
		{
			connectionType = TypeLibrary.Instance.ConnectionTypes.Get(ConnectionTypeId);
			if (connectionType == null)
			{
				throw new InvalidOperationException("Could not find connection type.");
			}
			RenraNexProject.ActiveProject.AddAsset<IConnectionType>(connectionType);
		}
		double distanceTolerance = RenraNexProject.ActiveProject.DistanceTolerance;
		double angularTolerance = RenraNexProject.ActiveProject.AngularTolerance;
		new global::RenraNex.Changes.Structures.ConnectMembers(connectionType, distanceTolerance, angularTolerance).Apply(newStructure);
		// The Regenerate result decides whether this command reports success.
		return newStructure.Regenerate();
	}
}
