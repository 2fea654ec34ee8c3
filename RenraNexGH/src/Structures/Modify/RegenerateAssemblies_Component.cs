/*
 * Grasshopper component that passes a structure and a list of assemblies to
 * StructureHelpers.RegenerateAssemblies and outputs the result. The assemblies are unwrapped from
 * their wrappers, and null entries are dropped first. If the structure or its Value is null, the
 * solve ends with no output and no message. The helper works on the structure returned by
 * DuplicateStructure.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Structures;
using RenraNex.Structures.Helpers;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenraNexGH.Structures.Modify
{
    public class RegenerateAssemblies_Component : STUDIOLicensedComponent
    {
        public RegenerateAssemblies_Component() : base(
            "Regenerate Assemblies", 
            "GenAssemblies", 
            "Regenerate the assemblies in a structure",
            "RenraNex", 
            "05_Structures")
        {
        }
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
            GH_Structure? ghStructure = null;
            List<GH_Assembly> ghAssemblies = new List<GH_Assembly>();

            // Both inputs are required. A missing structure or assembly list ends the solve early.
            if (!DA.GetData(0, ref ghStructure)) return;
            if (!DA.GetDataList(1, ghAssemblies)) return;

            // The null-conditional chain gives null when either the wrapper or its Value is null,
            // and the next line then returns silently.
            var structure = ghStructure?.Value?.DuplicateStructure();

            if (structure == null) return;

            // Null assemblies are filtered out. For example, three wrappers with one null Value
            // give a list of two, still in input order.
            var assemblies = ghAssemblies.Select(assembly => assembly.Value).Where(a => a != null).ToList();

            // The null-forgiving operator is used because the Where above has already removed
            // every null.
            StructureHelpers.RegenerateAssemblies(structure, assemblies!);
            DA.SetData(0, new GH_Structure(structure));
        }
        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("13D11E32-1062-4E4D-9500-01B6F92397A4");
    }
}
