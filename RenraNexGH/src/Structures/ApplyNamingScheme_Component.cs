using Grasshopper.Kernel;
using STUDIO.GH.Components;
using RenraNex.GH.Core.Params;
using RenraNex.Members;
using RenraNex.Members.Helpers.Naming;
using RenraNex.Structures;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraNexGH.Structures
{
	/// <summary>
	/// Component that combines all naming scheme groups into one scheme and applies it to every
	/// assembly of a structure.
	/// </summary>
	public class ApplyNamingScheme_Component : STUDIOLicensedComponent
	{
		/// <summary>
		/// Initializes a new instance of the ApplyNamingScheme_Component class.
		/// </summary>
		public ApplyNamingScheme_Component()
		  : base(
                  "Apply Naming Scheme",
                  "NameScheme",
                  "Apply naming scheme",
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
			pManager.AddParameter(new MemberNamingSchemeGroup_Param(), "Naming Scheme Groups", "G", "Naming Scheme Groups", GH_ParamAccess.list);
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
			GH_Structure input_structure = new GH_Structure();
			List<GH_MemberNamingSchemeGroup> input_scheme_goo = new List<GH_MemberNamingSchemeGroup>();

			if (!DA.GetData(0, ref input_structure)) return;
			// Both inputs are required; if either is missing nothing is output.
			if (!DA.GetDataList(1, input_scheme_goo)) return;


			// Names are applied to the duplicate, not to the incoming structure value.
			var newStructure = input_structure.Value.DuplicateStructure();
			// All groups go into a single scheme instead of being applied one after another.
			var scheme = new MemberNamingScheme(input_scheme_goo.Select(g => g.Value));

			// The scheme is applied once per assembly, so only members reached through
			// newStructure.Assemblies are renamed.
			foreach (var assembly in newStructure.Assemblies)
			{
				scheme.Apply(assembly);
			}

			DA.SetData(0, new GH_Structure(newStructure));
		}

		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid => new Guid("31950044-9DC1-40EF-8ADA-BB7CD4CA528F");
	}
}
