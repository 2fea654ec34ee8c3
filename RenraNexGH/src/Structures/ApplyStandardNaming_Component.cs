using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.Assemblies.Helpers;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Structures;
using System;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that orients and names members by standard practice, optionally prefixing the
	/// assembly name.
	/// </summary>
	public class ApplyStandardNaming_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the ApplyStandardNaming_Component class.
		/// </summary>
		public ApplyStandardNaming_Component()
		  : base(
                  "Apply Standard Naming",
                  "StandardNames",
                  "Orient and name members according to standard practice",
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
			pManager.AddBooleanParameter("Assembly Prefix", "P", "Add assembly name as prefix", GH_ParamAccess.item, false);
			// For unit directions the dot product lies between -1 and 1. The default of 0.5 is cos
			// 60°, so a member within 60° of the vertical axis counts as vertical.
			pManager.AddNumberParameter("Vertical Cutoff", "V", "Minimum dot product with vertical axis to be considered a vertical member", GH_ParamAccess.item, 0.5);
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object can be used to retrieve data from input parameters and 
		/// to store data in output parameters.</param>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure structure = null;
			bool prefix = false;
			double cutoff = .5;

			if (!DA.GetData(0, ref structure)) return;
			// Prefix and cutoff are optional; these fallbacks match the registered defaults.
			DA.GetData(1, ref prefix);
			DA.GetData(2, ref cutoff);

			// Unlike the other components, this one uses Duplicate and a cast. The cast throws
			// InvalidCastException if the duplicate is not a Structure.
			var newStructure = (Structure)structure.Value.Duplicate();
			MemberNameBestPracticizer.Apply(newStructure, prefix, cutoff);

			DA.SetData(0, new GH_Structure(newStructure));
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("E0B381B8-3B69-45AA-9222-494AEF9A27A1");
	}
}
