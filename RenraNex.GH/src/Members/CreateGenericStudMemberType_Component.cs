/*
 * Grasshopper component that builds a StudMemberType from web width, flange height, lip width,
 * thickness and a section-type letter, and outputs it as GH_MemberType. The six inputs are read in
 * index order, and any failed read stops the solve. The letter is parsed into the StudSection
 * enum, and the dimensions are tagged with the active project's length units. The name input
 * replaces the member type's own name only when it is non-empty.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Members;
using RenraNex.Projects;
using RenraNex.Stud.MemberTypes;
using System;
using System.Drawing;

namespace RenraNex.GH.Members;

public class CreateGenericStudMemberType_Component : STUDIO.GH.Components.STUDIOLicensedComponent
{
	public CreateGenericStudMemberType_Component() : base(
		name: "Create Generic Stud Member Type",
		nickname: "Stud Type",
		description: "Create a Stud Member Type that is not associated with a machine",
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
			GH_ParamAccess.item,
			string.Empty);

		pManager.AddNumberParameter(
			name: "Width",
			nickname: "W",
			description: "Web Width",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Height",
			nickname: "H",
			description: "Flange Height",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Lip Width",
			nickname: "L",
			description: "Lip Width",
			GH_ParamAccess.item);

		pManager.AddNumberParameter(
			name: "Thickness",
			nickname: "T",
			description: "Material Thickness",
			GH_ParamAccess.item);

		pManager.AddTextParameter(
			name: "SectionType",
			nickname: "S",
			description: "Section Type for Stud Member Type. 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed",
			GH_ParamAccess.item,
			"C");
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
		string name = string.Empty;
		double webWidth = 0;
		double flangeHeight = 0;
		double lipLength = 0;
		double thickness = 0;
		string? sectionTypeString = "C";

		// Name defaults to an empty string and SectionType to "C", so only the four numeric inputs
		// can leave the component without output.
		if (!DA.GetData(0, ref name))
			return;

		if (!DA.GetData(1, ref webWidth))
			return;

		if (!DA.GetData(2, ref flangeHeight))
			return;

		if (!DA.GetData(3, ref lipLength))
			return;

		if (!DA.GetData(4, ref thickness))
			return;

		if (!DA.GetData(5, ref sectionTypeString))
			return;

		StudSection sectionType = StudSection.C;
		try
		{
			// Enum.Parse is case-sensitive here, so "c" fails while "C" succeeds. Any exception,
			// including one from a null string, is caught and reported as an error that lists the
			// valid letters.
			sectionType = (StudSection)Enum.Parse(typeof(StudSection), sectionTypeString);
		}
		catch
		{
			string message = $"Unable to parse section type '{sectionTypeString}'. Valid values are: 'C' = Lipped/Stud (Default), 'U' = Unlipped/Track, 'R' = Ribbed";
			AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message);
			return;
		}

		// Dimensions are not converted: they are taken as numbers in whatever length units the
		// active project uses at solve time.
		var lengthUnits = RenraNexProject.ActiveProject.LengthUnits;

		StudMemberType memberType = new(webWidth, flangeHeight, lipLength, thickness, lengthUnits, sectionType);

		if (name != string.Empty)
			memberType.Name = name;

		DA.SetData(0, new GH_MemberType(memberType));
	}

	protected override Bitmap Icon => RenraNexGHResources.CreateStudMemberType;
	public override Guid ComponentGuid => new Guid("1b645396-8ffe-475b-bed2-54ba5811cbd7");
}
