/*
 * Turns Grasshopper inputs into a hollow structural section member type and outputs it wrapped as
 * a GH_MemberType. The constructor places the component in the RenraNex 01_Members subcategory,
 * and the two Register methods declare five inputs and one output. SolveInstance reads the inputs
 * by index in the same order they were registered, so the two lists must stay aligned. It rejects
 * non-positive width or height before building the HssMemberType.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Systems.HSS.MemberTypes;
using System;
using System.Drawing;

namespace RenraNex.GH.Members;

/// <summary>
/// Builds an HSS member type from its name, width, height, wall thickness and corner radius.
/// </summary>
public class CreateHSSMemberType_Component : STUDIO.GH.Components.STUDIOLicensedComponent
{
	public CreateHSSMemberType_Component() : base(
		name: "Create HSS Member Type",
		nickname: "HSS Type",
		description: "Create an HSS Member Type",
		category: "RenraNex",
		subcategory: "01_Members")
	{ }

	public override GH_Exposure Exposure => GH_Exposure.quarternary;

	protected override void RegisterInputParams(GH_InputParamManager pManager)
	{
		pManager.AddTextParameter(
			name: "Name",
			nickname: "N",
			description: "Name of this member type",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Width",
			nickname: "W",
			description: "Width of HSS",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Height",
			nickname: "H",
			description: "Height of HSS",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Thickness",
			nickname: "T",
			description: "Wall thickness of HSS",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Radius",
			nickname: "R",
			description: "Outside radius at corners",
			GH_ParamAccess.item, 0.25);
	}

	protected override void RegisterOutputParams(GH_OutputParamManager pManager)
	{
		pManager.AddParameter(
			new MemberType_Param(),
			name: "MemberType",
			nickname: "MT",
			description: "Stud Member Type",
			GH_ParamAccess.item);
	}

	protected override void SolveInstance(IGH_DataAccess DA)
	{
		string name = "";
		double width = 0;
		double height = 0;
		double thickness = 0;
		// Starts at the input's own default, so the unchecked read at index 4 still leaves 0.25 if
		// it fails.
		double radius = 0.25;

		// Indexes follow the registration order: 0 name, 1 width, 2 height, 3 thickness. A failed
		// read returns before SetData, so the output stays empty.
		if (!DA.GetData(0, ref name))
			return;

		if (!DA.GetData(1, ref width))
			return;

		if (!DA.GetData(2, ref height))
			return;

		if (!DA.GetData(3, ref thickness))
			return;

		// Radius is optional because of its default, so its return value is not checked.
		DA.GetData(4, ref radius);

		// Only width and height are checked; thickness and radius are not.
		if (width <= 0 || height <= 0)
		{
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Dimensions must be larger than 0");
			return;
		}

		// The name is assigned through the initializer exactly as read, so an empty string is
		// kept.
		DA.SetData(0, new GH_MemberType(new HssMemberType(width, height, thickness, radius) { Name = name }));
	}
	protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
	/// <summary>
	/// Grasshopper identifies the component by this GUID in saved definitions, so it must not
	/// change.
	/// </summary>
	public override Guid ComponentGuid => new Guid("E01455D4-684D-4120-9760-E3D9814B19D9");
}
