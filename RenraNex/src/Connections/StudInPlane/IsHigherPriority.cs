/*
 * Supplies a stud-in-plane condition that holds only when the member wins the connection's
 * priority test, which it leaves to the shared static check on the base condition class.
 */
using RenraNex.Members;
using System;
using System.Text.Json.Serialization;

namespace RenraNex.Connections.StudInPlane
{
	[Serializable]
	[JsonDerivedType(typeof(IsHigherPriority), "RenraNex.Connections.StudInPlane.IsHigherPriority")]
	public class IsHigherPriority : StudInPlaneCondition
	{
		public IsHigherPriority()
		{ }

		protected override bool Check(Member member, Connection connection)
		{
			return StudInPlaneCondition.IsHigherPriority(member, connection);
		}
	}
}
