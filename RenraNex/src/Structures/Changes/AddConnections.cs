/*
 * Attaches connections to a structure. For each connection, it resolves every member id against
 * the structure's members and records the connection id on each of those members. It then switches
 * the connection into the structure's context. Apply runs the same static Execute that AddMembers
 * calls.
 */
using RenraNex.Commands;
using RenraNex.Connections;
using STUDIO.Core.Extensions;
using System.Collections.Generic;
using System;
using RenraNex.Members;

namespace RenraNex.Structures.Changes
{
	public class AddConnections : Change<Structure>
	{
		public IEnumerable<Connection> NewConnections { get; set; }

		public AddConnections(IEnumerable<Connection> newConnections)
		{
			this.NewConnections = newConnections;
		}

		public override void Apply(Structure value)
        {
			Execute(value, this.NewConnections);
        }

		public static void Execute(Structure structure, IEnumerable<Connection> connections)
        {
			foreach (Connection connection in connections)
			{
				// All members of one connection are looked up before any is changed, so a
				// connection with an unknown member id throws without touching any of its own
				// members.
				List<Member> members = new List<Member>();
				foreach (Guid memberId in connection.MemberIds)
				{
					if (!structure.Members.TryGet(memberId, out Member? member))
					{
						throw new InvalidOperationException($"Cannot add connection that involves a member that does not exist in structure.");
					}

					members.Add(member);
				}

				foreach (Member member in members)
				{
					member.ConnectionIds.Add(connection.Id);
				}

				connection.SwitchContext(structure);
			}
		}
	}
}
