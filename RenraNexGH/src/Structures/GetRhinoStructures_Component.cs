/*
 * Outputs copies of the structures held by the active project when the Run toggle is true. With
 * Run false or unreadable, the solve ends without setting the output.
 */
using RenraNex.GH.Core.Resources;
using RenraNex.GH.Core.Params;
using STUDIO.GH.Components;
using Grasshopper.Kernel;
using RenraNex.Structures;
using RenraNex.Projects;
using System.Linq;
using System.Drawing;
using System;

namespace RenraNexGH.Structures
{
    public class GetRhinoStructures_Component : STUDIOLicensedComponent
    {
        public GetRhinoStructures_Component()
        : base("Get Rhino Structures", "RhinoStruct", "Get Structures from Rhino", "RenraNex", "05_Structures") { }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Run", "R", "Run", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Referenced Structures from Rhino", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool run = false;
            if (!DA.GetData(0, ref run)) { return; }

            // Run defaults to false, so the project is read only after the toggle is set.
            if (run)
            {
                // Each structure is duplicated and cast to Structure, so the outputs are copies
                // rather than the project's own objects. The Select is lazy and runs when
                // SetDataList enumerates it.
                var duplicatedStructures = RenraNexProject.ActiveProject.Structures.Select(s => (Structure)s.Duplicate());
                DA.SetDataList(0, duplicatedStructures.Select(s => new GH_Structure(s)));
            }
        }
        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;
        public override Guid ComponentGuid => new Guid("D6285F8B-EC66-49C9-BEA6-A8BEBC4982CD");
    }
}
