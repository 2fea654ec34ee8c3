/*
 * Grasshopper component that, when its Run input is true, outputs the structures of the active
 * RenraNex project. Each structure is passed through Duplicate and wrapped for Grasshopper. When
 * Run is false, which is the default, the output is left unset.
 */
using Grasshopper.Kernel;
using RenraNex.GH.Core.Params;
using RenraNex.GH.Core.Resources;
using RenraNex.Projects;
using STUDIO.GH.Components;
using System;
using System.Drawing;
using System.Linq;


namespace RenraNex.GH.Structures.Utility
{
    public class GetRhinoStructures_Component : STUDIOLicensedComponent
    {
        public GetRhinoStructures_Component()
            : base("Get Rhino Structures", "RhinoStruct", "Get Structures from Rhino",
                  "RenraNex", "05_Structures")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The false default keeps the component from reading the project until a true value is
            // supplied.
            pManager.AddBooleanParameter("Run", "R", "Run", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Referenced Structures from Rhino", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var run = false;

            if (!DA.GetData(0, ref run)) { return; }

            if (run)
            {
                // The query is deferred, so Duplicate runs for each structure as SetDataList
                // enumerates it. The output therefore holds the Duplicate results rather than the
                // project's own instances.
                var structures = RenraNexProject.ActiveProject.Structures.Select(s => s.Duplicate());
                DA.SetDataList(0, structures.Select(s => new GH_Structure(s)));
            }
        }

        protected override Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("D6285F8B-EC66-49C9-BEA6-A8BEBC4982CD");
    }
}
