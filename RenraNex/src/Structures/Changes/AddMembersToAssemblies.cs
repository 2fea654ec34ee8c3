/*
 * Places each member in an assembly, trying its neighbors' assemblies first, then every assembly
 * in the structure, and finally a new Frame built around the member. The first assembly whose
 * CanAdd accepts the member records the member's id once, and the member's AssemblyId is set to
 * that assembly.
 */
using RenraNex.Assemblies;
using STUDIO.Core.Conditions;
using RenraNex.Commands;
using System.Collections.Generic;
using System.Linq;
using RenraNex.Members;
using STUDIO.Core.Geometry;
using System;
using STUDIO.Core.Extensions;

namespace RenraNex.Structures.Changes
{
	public class AddMembersToAssemblies : Change<Structure>
	{
		public IEnumerable<Member> Members { get; set; }

		public AddMembersToAssemblies(IEnumerable<Member> members)
		{
			this.Members = members;
		}

		public override void Apply(Structure value)
        {
			Execute(value, this.Members);
		}

		public static void Execute(Structure structure, IEnumerable<Member> members)
		{
			foreach (Member member in members)
			{
				// Neighbors with an empty AssemblyId belong to no assembly and are skipped, and
				// Distinct keeps an assembly shared by several neighbors from being tested twice.
				var activeAssemblies = member.Neighbors.Where(n => n.AssemblyId != Guid.Empty).Select(n => n.Assembly).Distinct();

				foreach (IAssembly assembly in activeAssemblies)
				{
					if (assembly.CanAdd(member))
					{
						if (!assembly.MemberIds.Contains(member.Id))
						{
							assembly.MemberIds.Add(member.Id);
						}
						member.AssemblyId = assembly.Id;
						break;
					}
				}

				// A member whose AssemblyId is already non-empty skips the structure-wide search,
				// whether the id was set above or the member arrived with it.
				if (member.AssemblyId != Guid.Empty) continue;
				foreach (IAssembly assembly in structure.Assemblies)
				{
					if (assembly.CanAdd(member))
					{
						if (!assembly.MemberIds.Contains(member.Id))
						{
							assembly.MemberIds.Add(member.Id);
						}
						member.AssemblyId = assembly.Id;
						break;
					}
				}

				if (member.AssemblyId != Guid.Empty) continue;
				// if no assembly found, create new one
				if (member.AssemblyId == Guid.Empty)
				{
					Frame newAssembly = new Frame(member);
					member.AssemblyId = newAssembly.Id;
					structure.Assemblies.Add(newAssembly);
					newAssembly.Parent = structure;
				}
			}
		}
	}
}
