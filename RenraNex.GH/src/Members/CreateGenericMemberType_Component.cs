/*
 * Grasshopper component that turns a name and a Rhino profile curve into a GenericMemberType and
 * outputs it wrapped in GH_MemberType. SolveInstance reads both inputs in order, converts the
 * curve with ToStudioCurve and builds the member type from the name and the converted curve. The
 * curve is not checked here for planarity or for lying on the World XY plane.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using STUDIO.RhinoCommon.Extensions;
using System;
using System.Drawing;

namespace RenraNex.GH.Members;

public class CreateGenericMemberType_Component : STUDIO.GH.Components.STUDIOLicensedComponent
{
	public CreateGenericMemberType_Component() : base(
		name: "Create Generic MemberType",
		nickname: "GenMT",
		description: "Create a generic membertype with a provided profile curve",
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

		pManager.AddCurveParameter(
			name: "Profile Curve",
			nickname: "C",
			description: "Profile curve for this member type. Should be a planar curve on the World XY plane.",
			GH_ParamAccess.item);
	}

	protected override void RegisterOutputParams(GH_OutputParamManager pManager)
	{
		pManager.AddParameter(
			new MemberType_Param(),
			name: "MemberType",
			nickname: "MT",
			description: "Generic Member Type",
			GH_ParamAccess.item);
	}

	protected override void SolveInstance(IGH_DataAccess DA)
	{
		string name = string.Empty;
		global::Rhino.Geometry.Curve? profileCurve = null;

		// Neither input has a default or is marked optional, so a missing name or curve ends the
		// solve with no output.
		if (!DA.GetData(0, ref name))
			return;

		if (!DA.GetData(1, ref profileCurve))
			return;

		var studProfileCurve = profileCurve.ToStudioCurve();

		// An empty-string name is passed through as is, and no fallback name is applied here.
		GenericMemberType memberType = new(name, studProfileCurve);

		DA.SetData(0, new GH_MemberType(memberType));
	}

	protected override Bitmap Icon => RenraNexGHResources.CreateStudMemberType;
	public override Guid ComponentGuid => new Guid("1DB5D0DE-ED9E-4B0D-ACF7-608E5BBA67A8");
}
