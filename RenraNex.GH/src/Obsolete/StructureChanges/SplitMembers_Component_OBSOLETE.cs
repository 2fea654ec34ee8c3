/*
 * Hidden legacy component that splits structure members at points, curves or planes. GetChange
 * converts each geometry item into an IMemberIntersector and builds a SplitMember using the active
 * project's distance tolerance. It limits that change to members matching the optional condition,
 * then wraps the member-level change in MembersProxy so it can be returned as a change on the
 * Structure.
 */
using Grasshopper.Kernel;
using RenraNex.Changes.Members;
using RenraNex.Changes.Structures.Proxies;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Utilities;
using RenraNex.Members;
using RenraNex.Members.DetailGenerators.Intersectors;
using RenraNex.Projects;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.Core.Changes.Conditional;
using STUDIO.GH.Params;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges;

[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public class SplitMembers_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
{
	protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
	public override GH_Exposure Exposure => GH_Exposure.hidden;
	public override Guid ComponentGuid => new Guid("20DC8C94-9F90-4518-BAF9-05980187DBE1");

	public SplitMembers_Component_OBSOLETE()
		: base(name: "Split Members",
			  nickname: "Split",
			  description: "Split members in a structure where they intersect provided geometry",
			  category: "RenraNex",
			  subcategory: "05_Structures")
	{ }

	protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
	{
		pManager.AddGeometryParameter(
			name: "Geometry",
			nickname: "G",
			description: "Points, curves, and/or planes used to split",
			GH_ParamAccess.list);

		pManager.AddParameter(
			new Condition_Param<Member>(),
			name: "Member Condition",
			nickname: "C",
			description: "Member Condition",
			GH_ParamAccess.item);

		// Only the condition is optional, so the geometry list must be supplied.
		pManager[InOffset + 1].Optional = true;
	}

	protected override IChange<Structure>? GetChange(IGH_DataAccess DA)
	{
		List<object> geometry = [];
		GH_Condition<Member> condition = new();

		if (!DA.GetDataList(InOffset, geometry))
			return null;

		// If no condition is connected, the default-constructed GH_Condition remains and its Value
		// is passed to When.
		DA.GetData(InOffset + 1, ref condition);

		double tolerance = RenraNexProject.ActiveProject.DistanceTolerance;

		List<IMemberIntersector> intersectors = [];
		// Items that IntersectorConverter cannot convert are dropped with a warning for each one,
		// while the rest still take part. If none convert, SplitMember is still built with an
		// empty list.
		foreach (var geo in geometry)
			if (IntersectorConverter.TryConvert(geo, out IMemberIntersector? converted))
				intersectors.Add(converted);
			else
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Some of the provided geometry were not valid intersectors.");

		SplitMember splitMember = new(intersectors, tolerance);
		ConditionalChange<Member> conditionalSplit = splitMember.When(condition?.Value);

		return new MembersProxy(conditionalSplit);
	}
}
