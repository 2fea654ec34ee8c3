/*
 * Supplies a stud-in-plane condition that holds only for members whose type is a stud type with
 * the configured section.
 */
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.StudInPlane
{
	[Serializable]
	[JsonDerivedType(typeof(IsSection), "RenraNex.Connections.StudInPlane.IsSection")]
	public class IsSection : StudInPlaneCondition
	{
		[JsonConverter(typeof(JsonStringEnumConverter))]
		public StudSection Section { get; set; }
		public IsSection(StudSection section)
		{
			this.Section = section;
		}

		/// <summary>
		/// Returns false for a null member, a member with no type, or a type that is not a
		/// StudMemberType; otherwise returns true only when that type's Section equals Section.
		/// </summary>
		protected override bool Check(Member member, Connection connection)
		{
			if (member == null)
				return false;
			else if (member.MemberType == null)
				return false;
			else if (member.MemberType as StudMemberType == null)
				return false;
			else if (this.Section != (member.MemberType as StudMemberType).Section)
				return false;
			return true;
		}
	}
}
