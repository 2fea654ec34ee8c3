/*
 * Grasshopper component that merges a list of structures into one structure. It unwraps each
 * incoming structure and passes them, together with a name, to StructureHelpers.CombineStructures,
 * then wraps the result as the single output. The name input is optional. When the name is empty,
 * the name of the first incoming structure is reused.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Utilities;
using STUDIO.GH.Components;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace RenraNex.GH.Structures.Main
{
    public class CombineStructures_Component 
        : STUDIOLicensedComponent
    {
        public CombineStructures_Component()
            : base("Combine Structures", "Combine", "Combine a list of structures into a single structure",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of new structure", GH_ParamAccess.item);
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to combine", GH_ParamAccess.list);

            // Only the name is optional; if the structures input has no data, SolveInstance
            // returns before any output is set.
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Combined Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string structureName = string.Empty;
            List<GH_Structure> ghStructures = new List<GH_Structure>();

            // The return value is ignored on purpose, so a missing name leaves structureName empty
            // and the fallback below applies.
            DA.GetData(0, ref structureName);
            if (!DA.GetDataList(1, ghStructures)) { return; }

            // An explicitly supplied empty text is treated the same as no name and also falls back
            // to the first structure's name in input order.
            if (structureName == string.Empty)
            {
                structureName = ghStructures.First().Value.Name;
            }

            // Each wrapper is unwrapped with Value before combining, and the combined result is
            // wrapped again for output.
            Structure combinedStructure = StructureHelpers.CombineStructures(ghStructures.Select(gh => gh.Value), structureName);
            DA.SetData(0, new GH_Structure(combinedStructure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A1ABFB3D-A56E-4204-B665-7E8800C040E9");
    }
}
