/*
 * Merges a list of structures into one named structure. The component reads an item-access name
 * and a list of structure wrappers, unwraps each wrapper to its Value, and passes them with the
 * name to StructureHelpers.CombineStructures. It emits whatever that helper returns as the single
 * output.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.Structures.Utilities;
using STUDIO.GH.Components;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;

namespace RenraNexGH.Structures.Main
{
    public class CombineStructures_Component : STUDIOLicensedComponent
    {
        public CombineStructures_Component() : base("Combine Structures", "Combine", "Combine a list of structures into a single structure", "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of new structure", GH_ParamAccess.item);
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Structures to combine", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Combined Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = string.Empty;
            List<GH_Structure> structures = new List<GH_Structure>();

            // The return value is ignored, so an unconnected or empty Name input leaves name as
            // string.Empty and that is what the helper receives.
            DA.GetData(0, ref name);
            // The structures list is required, so the component returns without output when it is
            // empty. Unlike the other components here, the values are handed to the helper with no
            // null filtering or Duplicate call.
            if (!DA.GetDataList(1, structures)) { return; }

            // Combine the structures
            var combinedStructure = StructureHelpers.CombineStructures(structures.Select(gh => gh.Value), name);

            // Set the output
            DA.SetData(0, new GH_Structure(combinedStructure));
        }

        protected override Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("A1ABFB3D-A56E-4204-B665-7E8800C040E9");
    }
}
