/*
 * Holds the condition that selects which connections of a structure have their priorities
 * inverted.
 */
using STUDIO.Core.Conditions;
using RenraNex.Commands;
using RenraNex.Connections;
using RenraNex.Members;

namespace RenraNex.Structures.Changes
{
	public class InvertConnectionPriorities : Change<Structure>
	{
		public ICondition<Connection> Condition { get; set; }

		public InvertConnectionPriorities(ICondition<Connection> condition)
		{
			this.Condition = condition;
		}
	}
}
