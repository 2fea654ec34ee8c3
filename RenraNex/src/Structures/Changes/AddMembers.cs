/*
 * Adds members to a structure and connects them. Each member is switched into the structure's
 * context, and a ConnectionGenerator built from the structure's connection and member types
 * produces connections to the existing members and among the new batch. All of these connections
 * are then attached in a single AddConnections.Execute call.
 */
using RenraNex.Commands;
using System.Collections.Generic;
using RenraNex.Connections.ConnectionGenerators;
using RenraNex.Connections;
using STUDIO.Core.Extensions;
using RenraNex.Members;

namespace RenraNex.Structures.Changes
{
	public class AddMembers : Change<Structure>
	{
		public IEnumerable<Member> Members { get; set; }
		public AddMembers(IEnumerable<Member> members)
		{
			this.Members = members;
		}

        public override void Apply(Structure value)
        {
			Execute(value, this.Members);
        }

		public static void Execute(Structure structure, IEnumerable<Member> members)
		{
			ConnectionGenerator connectionGenerator = new ConnectionGenerator(structure.ConnectionTypes, structure.MemberTypes);
			List<Connection> connections = new List<Connection>();
			List<Member> existingMembers = structure.GetMembers();

			foreach (Member member in members)
			{
				member.SwitchContext(structure);
				connections.AddRange(connectionGenerator.GenerateConnections(member, existingMembers));
			}

			// This second pass covers pairs within the new batch itself, after every new member
			// has been switched into the structure.
			connections.AddRange(connectionGenerator.GenerateConnections(members));
			AddConnections.Execute(structure, connections);
		}
	}
}
