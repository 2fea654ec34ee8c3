/*
 * Hidden legacy component that turns a member condition into a RemoveMembers change on a
 * Structure. Duplication and optional regeneration are handled by
 * StructureChangeComponent_Legacy_OBSOLETE.
 */
using Grasshopper.Kernel;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges;

[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public class RemoveMembers_Component_OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
{
	protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
	public override GH_Exposure Exposure => GH_Exposure.hidden;
	public override Guid ComponentGuid => new Guid("757B5907-C7A7-43B8-89EB-125BFB72E05E");

	public RemoveMembers_Component_OBSOLETE()
		: base(name: "Remove Members",
			  nickname: "RemMem",
			  description: "Remove members from a structure",
			  category: "RenraNex",
			  subcategory: "05_Structures")
	{ }

	protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
	{
		pManager.AddParameter(
			new Condition_Param<Member>(),
			name: "Member Condition",
			nickname: "C",
			description: "Member Condition",
			GH_ParamAccess.item);
	}

	protected override IChange<Structure>? GetChange(IGH_DataAccess DA)
	{
		GH_Condition<Member> condition = new();
		// The condition input is required, and when it cannot be read no change is built and null
		// is returned. Otherwise the initial empty GH_Condition is replaced by the input, and its
		// Value is handed to RemoveMembers.
		if (!DA.GetData(InOffset, ref condition))
			return null;

		return new RemoveMembers(condition?.Value);
	}
}
