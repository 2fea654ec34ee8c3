/*
 * Copies a structure and has StructureHelpers.RegenerateAssemblies rebuild its assemblies from a
 * supplied list of assemblies, then outputs the copy. Both inputs are required, and the solve
 * stops without output if either cannot be read.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures
{
    public class RegenerateAssemblies_Component : STUDIO.GH.Components.STUDIOLicensedComponent
    {
        public RegenerateAssemblies_Component() 
        : base("Regenerate Assemblies", "GenAssemblies", "Regenerate the assemblies in a structure", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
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
            GH_Structure WrappedStructure = null;
            List<GH_Assembly> WrappedAssemblies = new List<GH_Assembly>();
            if (!DA.GetData(0, ref WrappedStructure))
            {
                return;
            }
            // Because this list input is required, an unconnected or empty assemblies input ends
            // the solve here.
            if (!DA.GetDataList(1, WrappedAssemblies))
            {
                return;
            }
            // The null-conditional gives a null Structure when no wrapper is present, and that
            // skips the regeneration below.
            Structure Structure = WrappedStructure?.Value.DuplicateStructure();
            if (Structure != null)
            {
                // Regeneration runs on the duplicate, so the upstream structure keeps its
                // assemblies. The assembly values are passed as a lazy sequence.
                StructureHelpers.RegenerateAssemblies(Structure, WrappedAssemblies?.Select(a => a.Value));
            }

            // This line wraps the duplicate, or null when no structure was available, and sets it
            // as the output.
            GH_Structure output = new GH_Structure(Structure);
            DA.SetData(0, output);
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("13D11E32-1062-4E4D-9500-01B6F92397A4");
    }
}
