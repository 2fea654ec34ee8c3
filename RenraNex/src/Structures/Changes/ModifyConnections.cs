/*
 * Edits the connections chosen by Condition, which by default accepts every connection, using
 * optional name, type, priority and tolerance settings. Apply gathers the modified connections and
 * hands them to ReplaceConnections.
 */
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using RenraNex.Commands;
using RenraNex.Connections;
using STUDIO.Core.Extensions;
using RenraNex.Members;
using System;
using System.Collections.Generic;

namespace RenraNex.Structures.Changes
{
	public class ModifyConnections : Change<Structure>
	{
		public ICondition<Connection> Condition { get; set; } = new TrueCondition<Connection>();
		public string? Name { get; set; }
		public IConnectionType? ConnectionType { get; set; }
		public bool? InvertPriority { get; set; }
		public double? DistanceTolerance { get; set; }
		public double? AngularTolerance { get; set; }

		public override void Apply(Structure structure)
		{
			if (structure == null)
			{
				throw new ArgumentNullException(nameof(structure), "Structure cannot be null.");
			}
			List<Connection> modifiedConnections = GetModifiedConnections(structure);
			// An empty result skips ReplaceConnections, leaving the structure as it was.
			if (modifiedConnections.Count > 0)
			{
				ReplaceConnections.Execute(structure, modifiedConnections);
			}
		}
	}
}
