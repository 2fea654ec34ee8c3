using System;
using System.Linq;
using STUDIO.Core.Conditions;
using RenraNex.Operations;

namespace RenraNex.Conditions.Operations
{
	/// <summary>
	/// Condition that checks production or user sourced operations
	/// </summary>
	[Serializable]
	public class IsFromSource : Condition<IOperation>
	{
		/// <summary>
		/// Creates an IsFromSource condition with the given operation source
		/// </summary>
		/// <param name="operationSource"></param>
		public IsFromSource(OperationSource operationSource)
		{
			OperationSource = operationSource;
		}

		/// <summary>
		/// Checks if the given operation is from the set operation source.
		/// </summary>
		/// <param name="value">The operation to be checked</param>
		/// <returns>True if the operation's source equals the OperationSource property, false otherwise</returns>
		public override bool Check(IOperation value)
		{
			// Only an exact match of the enum value passes; there is no "any source" option.
			return value.OperationSource == OperationSource;
		}

		/// <summary>
		/// whether its production or user operation
		/// </summary>
		public OperationSource OperationSource { get; set; }
	}
}
