/*
 * Edits the members chosen by Condition, which by default accepts every member, using optional
 * type, normal, priority, name and justification settings. The modified members are then swapped
 * into the structure through ReplaceMembers.
 */
using STUDIO.Core.Conditions.Primitives;
using STUDIO.Core.Conditions;
using RenraNex.Commands;
using RenraNex.Connections;
using STUDIO.Core.Extensions;
using RenraNex.Members;
using System;
using System.Collections.Generic;
using STUDIO.Core.Geometry;

namespace RenraNex.Structures.Changes
{
	public class ModifyMembers : Change<Structure>
	{
		public ICondition<Member> Condition { get; set; } = new TrueCondition<Member>();
		public IMemberType? MemberType { get; set; }
		public Vector3d? Normal { get; set; }
		public int? Priority { get; set; }
		public string? Name { get; set; }
		public XJustification? XJustification { get; set; }
		public YJustification? YJustification { get; set; }

		public override void Apply(Structure structure)
		{
			if (structure == null)
			{
				throw new ArgumentNullException(nameof(structure), "Structure cannot be null.");
			}
			// An empty result skips ReplaceMembers, leaving the structure as it was.
			List<Member> modifiedMembers = GetModifiedMembers(structure);
			if (modifiedMembers.Count > 0)
			{
				ReplaceMembers.Execute(structure, modifiedMembers);
			}
		}
	}
}
