/*
 * Hidden Grasshopper component that takes a structure and a list of assemblies. It builds a
 * RegenerateAssemblies change from the assemblies, applies it to a duplicate of the structure and
 * outputs that duplicate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.Assemblies;
using RenraNex.Changes.Structures;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using Structure = RenraNex.Structures.Structure;

namespace RenraNex.GH.Obsolete
{
	public class RegenerateAssemblies_Component_OBSOLETE : STUDIO.GH.Components.STUDIOLicensedComponent
	{
		public RegenerateAssemblies_Component_OBSOLETE() : base("Regenerate Assemblies", "GenAssemblies", "Regenerate the assemblies in a structure", 
            "RenraNex", "05_Structures")
		{
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
			pManager.AddParameter(new Assembly_Param(), "Assemblies", "A", "Assemblies", GH_ParamAccess.list);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_Structure? ghStructure = null;
			List<GH_Assembly>? ghAssemblies = new();
			if (!DA.GetData(0, ref ghStructure)) return;
			// Both inputs are required; if either read fails, the solve stops with no output.
			if (!DA.GetDataList(1, ghAssemblies)) return;

			// A missing wrapper or a null Value yields null here, and the solve then ends quietly
			// without a runtime message.
			Structure? structure = ghStructure?.Value?.Duplicate();
			
			if (structure == null) return;
			
			// OfType drops null values and anything not implementing IAssembly, so three wired
			// assemblies where one has a null Value pass two on.
			var cmd = new RegenerateAssemblies(ghAssemblies.Select(a => a.Value).OfType<IAssembly>());
			
			cmd.Apply(structure);
			
			DA.SetData(0, new GH_Structure(structure));
		}

		protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

		public override Guid ComponentGuid => new("13D11E32-1062-4E4D-9500-01B6F92397A4");
	}
}
