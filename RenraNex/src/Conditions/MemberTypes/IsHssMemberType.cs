using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Systems.HSS.MemberTypes;

namespace RenraNex.Conditions.MemberTypes
{
	/// <summary>
	/// Goal condition of if a MemberType is a HssMemberType.
	/// </summary>
	[System.Serializable]
	public class IsHssMemberType : Condition<IMemberType>
	{
		/// <summary>
		/// Returns if the value is a HssMemberType.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override bool Check(IMemberType value)
		{
			// Subclasses of HssMemberType also pass.
			return value is HssMemberType;
		}
	}
}
