/*
 * Gives operation generators a shared gate: the operations for a member are created only when
 * every condition in Conditions is satisfied. Subclasses supply the creation step and decide which
 * of their values scale.
 */
using RenraNex.Connections.OperationGenerators.Conditions;
using RenraNex.Members;
using RenraNex.Operations;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.StudInPlane
{
	public abstract class SingleMemberConditionalOperationGenerator : Connections.OperationGenerators.IConnectionOperationGenerator, STUDIO.Core.Utility.Interfaces.IScalable
	{
		public string OperationName { get; set; } = "";
		public List<IConnectionOperationCondition> Conditions { get; set; } = new List<IConnectionOperationCondition>();

		public List<IOperation> GetOperations(Member member, Connection connection)
		{
			if (ShouldGenerateOperationsFor(member, connection))
			{
				return CreateOperations(member, connection);
			}
			else return new List<IOperation>();
		}

		/// <summary>
		/// Stops at the first condition that fails. An empty Conditions list lets every member
		/// through.
		/// </summary>
		protected virtual bool ShouldGenerateOperationsFor(Member member, Connection connection)
		{
			foreach (var condition in Conditions)
			{
				if (!condition.IsSatisfied(member, connection))
					return false;
			}
			return true;
		}

		protected abstract List<IOperation> CreateOperations(Member member, Connection connection);

		public abstract void Scale(double factor);
	}
}
