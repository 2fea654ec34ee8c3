/*
 * Hidden legacy component that applies a Rhino transform to the members of a Structure, optionally
 * limited by a member condition. GetChange reads the transform, converts it with ToStudioTransform
 * and returns a TransformMembers change. Duplication and regeneration are left to
 * StructureChangeComponent_Legacy_OBSOLETE.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Structures;
using STUDIO.Core.Changes;
using STUDIO.Core.Changes.Abstractions;
using STUDIO.GH.Params;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNex.GH.Obsolete.StructureChanges;

[System.Obsolete("Use BaseRevitClassLibrary instead. The BRCL is a more up-to-date and maintainable codebase", false)]
public class TransformMembers_Component__OBSOLETE : StructureChangeComponent_Legacy_OBSOLETE
{
	protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
	public override GH_Exposure Exposure => GH_Exposure.hidden;
	public override Guid ComponentGuid => new Guid("728DA687-FD21-4384-981F-1E7135A845EE");

	public TransformMembers_Component__OBSOLETE()
		: base(name: "Transform Members",
			  nickname: "XMem",
			  description: "Transform Members in a structure",
			  category: "RenraNex",
			  subcategory: "05_Structures")
	{ }

	protected override void RegisterChangeInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTransformParameter(
			name: "Transform",
			nickname: "X",
			description: "Transform",
			GH_ParamAccess.item);

		pManager.AddParameter(
			new Condition_Param<Member>(),
			name: "Member Condition",
			nickname: "C",
			description: "Member Condition",
			GH_ParamAccess.item);

		// Index InOffset + 1 is the condition input, the only optional one.
		pManager[InOffset + 1].Optional = true;
	}

	protected override IChange<Structure>? GetChange(IGH_DataAccess DA)
	{
		Transform transform = new();
		GH_Condition<Member> condition = new();

		// The transform is required, and a failed read yields a null change. The condition is
		// optional, so when it is absent the Value of the default-constructed GH_Condition is
		// passed on.
		if (!DA.GetData(InOffset, ref transform))
			return null;
		DA.GetData(InOffset + 1, ref condition);

		return new TransformMembers(transform.ToStudioTransform(), condition?.Value);
	}
}
