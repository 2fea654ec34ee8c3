/*
 * Fills a region by running a list of member generators in order, each against a planar
 * subdivision that grows as members are made. Execute first registers each generator's member type
 * with the active project. It then builds the subdivision from the projected axes of the region's
 * existing members. Each accepted member's axis is added as new edges before the next generator
 * runs, and the new members are appended to the region at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using RenraNex.Logging;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Regions.FillStrategies.MemberGen;
using STUDIO.Core.Geometry;
using STUDIO.Core.Geometry.DoublyConnectedEdgeList;
using STUDIO.Core.Geometry.Subdivision;
using STUDIO.Core.Geometry.Subdivision.Operations;
using STUDIO.Core.Utility.Interfaces;

namespace RenraNex.Regions.FillStrategies
{
	[Serializable]
	[JsonDerivedType(typeof(MemberGeneratorFill), "RenraNex.Regions.FillStrategies.MemberGeneratorFill")]
	public class MemberGeneratorFill : RegionStrategy
	{
		/// <summary>
		/// Order matters: each generator sees the edges of members accepted from the generators
		/// before it.
		/// </summary>
		public List<MemberGenerator> MemberGenerators { get; set; }

		[JsonConstructor]
		public MemberGeneratorFill()
		{
		}

		public MemberGeneratorFill(List<MemberGenerator> memberGenerators)
		{
			Name = "MemberGeneratorFill";
			MemberGenerators = memberGenerators;
		}

		public override void Execute(Region region)
		{
			// Types are registered before any member is made, so a missing type throws before the
			// region's member list changes.
			foreach (MemberGenerator memberGenerator in MemberGenerators)
				AddMemberTypeToActiveProject(memberGenerator.MemberTypeId);

			List<Member> members = CreateMembers(region, CreateDCEL(region));
			region.Members.AddRange(members);
		}

		private List<Member> CreateMembers(Region region, Dcel<Point2d, Line2d> dcel)
		{
			var members = new List<Member>();
			foreach (MemberGenerator memberGenerator in MemberGenerators)
			{
				// A null result skips this generator, and neither the naming counter nor the
				// subdivision changes.
				Member? member = memberGenerator.CreateMember(region, dcel);
				if (member is not null)
				{
					// The count covers only accepted members, so if the first generator returns
					// null and the second succeeds, that member is named R1.
					member.Name = "R" + (members.Count + 1);
					members.Add(member);
					Line2d axesLine = Line2d.Project3DLineTo2DPlaneSpace(member.Axis as Line, region.Plane);
					// The subdivision returned by AddEdges replaces dcel, so later generators work
					// against one that includes this axis.
					dcel = new AddEdges(dcel, new[] { axesLine }).Execute();
				}
			}

			return members;
		}

		private Dcel<Point2d, Line2d> CreateDCEL(Region region)
		{
			// Existing members contribute their AnalyticalAxis, while new members contribute their
			// Axis in CreateMembers.
			return PSub.FromLines(region.Members.Select(m => Line2d.Project3DLineTo2DPlaneSpace(m.AnalyticalAxis as Line, region.Plane)));
		}

		public override void Scale(double factor)
		{
			foreach (var generator in MemberGenerators)
				generator.Scale(factor);
		}
	}
}
