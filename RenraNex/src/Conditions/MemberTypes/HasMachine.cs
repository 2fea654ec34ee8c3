using System;
using RenraNex.Members;
using STUDIO.Core.Conditions;

namespace RenraNex.Conditions.MemberTypes
{
	/// <summary>
	/// Goal condition of whether a MemberType has a Machine Type associated with it.
	/// </summary>
	[Serializable]
	public class HasMachine : Condition<IMemberType>
	{
		/// <summary>
		/// Determines whether the member type has a machine type or not
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override bool Check(IMemberType value)
		{
			// An empty Guid is taken to mean no machine type is set.
			return value.MachineId != Guid.Empty;
		}
	}
}
