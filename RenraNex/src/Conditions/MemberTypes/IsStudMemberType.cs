using STUDIO.Core.Conditions;
using RenraNex.Members;
using RenraNex.Stud.MemberTypes;

namespace RenraNex.Conditions.MemberTypes
{
	/// <summary>
	/// Goal condition of if a MemberType is a StudMemberType.
	/// </summary>
	[System.Serializable]
	public class IsStudMemberType : Condition<IMemberType>
	{
		/// <summary>
		/// Returns if the value is a StudMemberType.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public override bool Check(IMemberType value)
		{
			return value is StudMemberType;
		}
	}
}
