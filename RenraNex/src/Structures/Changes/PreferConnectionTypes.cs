/*
 * Holds a ranked list of connection types and a condition selecting the connections the ranking
 * applies to; the single-argument constructor leaves Condition null.
 */
using STUDIO.Core;
using RenraNex.Connections;
using STUDIO.Core.Conditions;
using STUDIO.Core.Conditions.Primitives;
using System.Collections.Generic;
using RenraNex.Commands;
using STUDIO.Core.Extensions;
using System.Collections.Concurrent;

namespace RenraNex.Structures.Changes
{
	public class PreferConnectionTypes : Change<Structure>
	{
		public List<IConnectionType> RankedConnectionTypes { get; set; }
		public ICondition<Connection> Condition { get; set; }

		public PreferConnectionTypes(List<IConnectionType> rankedConnectionTypes)
			: this(rankedConnectionTypes, null)
		{
		}

		public PreferConnectionTypes(List<IConnectionType> rankedConnectionTypes, ICondition<Connection> condition)
		{
			this.RankedConnectionTypes = rankedConnectionTypes;
			this.Condition = condition;
		}
	}
}
