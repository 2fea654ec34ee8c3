using System;
using STUDIO.Core.Conditions;
using RenraNex.Operations;

namespace RenraNex.Conditions.Operations
{
	/// <summary>
	/// Condition to check the type of an IOperation
	/// </summary>
	[System.Serializable]
	public class TypeName : Condition<IOperation>
	{
		/// <summary>
		/// Creates a TypeName condition with the given type name
		/// </summary>
		/// <param name="name">Operation name that will be checked</param>
		public TypeName(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Checks if the Operation's Name property equals Name
		/// </summary>
		/// <param name="value">Operation to be checked</param>
		/// <returns>True if the operation's name equals Name, false otherwise</returns>
		public override bool Check(IOperation value)
		{
			// Ordinal, case-sensitive comparison; a null Name matches only an operation whose name
			// is also null.
			return (value.Name == Name);
		}

		/// <summary>
		/// The type(name) of operation that will be checked
		/// </summary>
		public string Name { get; set; }
	}
}
