/*
 * Grasshopper component that outputs the structure CopyWithNewIds.Execute returns for its input
 * structure. Input and output share the Structure_Param type, so the component can sit inline
 * between structure-handling components.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Structures;
using RenraNex.Structures.Utilities;
using STUDIO.GH.Components;
using System;
using System.Drawing;

namespace RenraNexGH.Utility
{
    public class ChangeAllIdsInStructure_Component : STUDIOLicensedComponent
    {
        public ChangeAllIdsInStructure_Component() : base("Change All IDs In Structure", "IDs", "Change the Ids of all objects in a structure", "RenraNex", "00_Params")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structure", "S", "Structure", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure gH_structure = new GH_Structure();
            // No data or a failed conversion ends the solve with the output left empty.
            if (!DA.GetData(0, ref gH_structure))
            {
                return;
            }

            Structure structure = gH_structure?.Value;
            // A wrapper holding no structure also ends the solve before CopyWithNewIds.Execute is
            // called.
            if (structure == null)
            {
                return;
            }
            // The input structure is passed as is. The output is a fresh GH_Structure wrapping the
            // returned structure.
            Structure newStructure = CopyWithNewIds.Execute(structure);
            DA.SetData(0, new GH_Structure(newStructure));
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("FCBE3F03-A89B-4E32-8175-6B0026A2D02F");
    }
}
