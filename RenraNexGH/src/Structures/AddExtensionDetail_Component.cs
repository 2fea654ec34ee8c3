using Grasshopper.Kernel;
using Rhino.Geometry;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using RenraNex.Structures.Generate;
using RenraNex.Structures.Helpers;
using System;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that adds an extension detail of a stud member type at a plane and outputs the
	/// resulting structure.
	/// </summary>
	public class AddExtensionDetail_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the AddExtensionDetail_Component class.
		/// </summary>
		public AddExtensionDetail_Component()
		  : base(
                  "Add Extension Detail",
                  "Extension",
                  "Add Extension Detail",
                  "RenraNex",
                  "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.secondary;

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new MemberType_Param(), "Member Type", "MT", "MemberType for extension members", GH_ParamAccess.item);
			pManager.AddPlaneParameter("Plane", "P", "Plane of extension", GH_ParamAccess.item);
			// The default of 12 is given as a float literal and widened to double. The fallback
			// below uses the same value.
			pManager.AddNumberParameter("Extension", "X", "Amount to extend", GH_ParamAccess.item, 12f);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "New Structure", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure input_structure = null;
			GH_MemberType input_memberType = null;
			Plane plane = Plane.Unset;
			double length = 12;

			if (!DA.GetData(0, ref input_structure)) return;
			if (!DA.GetData(1, ref input_memberType)) return;
			// Structure, member type and plane are required; a missing extension amount keeps 12.
			if (!DA.GetData(2, ref plane)) return;
			DA.GetData(3, ref length);

			// Only StudMemberType is accepted. Any other member type gives an error and no output.
			StudMemberType studMemberType = input_memberType.Value as StudMemberType;
			if (studMemberType is null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Member Type is not a StudMemberType");
				return;
			}

			// The Rhino plane is converted to the RenraNex plane type the helper expects.
			var studPlane = plane.ToSFPlane();
			// The helper receives a duplicate and only the member type's Id, and its return value
			// is what gets output.
			var newStructure = StructureHelpers.AddExtensionDetailAtPlane(input_structure.Value.DuplicateStructure(), studPlane, studMemberType.Id, length);
			DA.SetData(0, new GH_Structure(newStructure));
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("2A71875B-5F8E-4097-ABC4-313F098508C1");
	}
}
