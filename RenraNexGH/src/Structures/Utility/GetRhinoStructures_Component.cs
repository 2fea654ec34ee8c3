/*
 * Grasshopper component that reads the structures of the active Rhino project into the definition
 * when Run is true. Each structure is passed through Duplicate, cast back to Structure and wrapped
 * in GH_Structure; when Run is false nothing is set, so the output stays empty.
 */
using System;
using Grasshopper.Kernel;
using RenraNex.IO;
using RenraNex.Structures;
using Grasshopper.Kernel.Types;
using RenraNex.GH.Core.Params;
using GH_IO.Serialization;
using System.Linq;
using System.Drawing.Printing;
using GH_IO.Types;
using STUDIO.GH.Components;
using RenraNex.Projects;


namespace RenraNexGH.Structures.Utility
{
    public class GetRhinoStructures_Component : STUDIOLicensedComponent
    {
        public GetRhinoStructures_Component()
          : base("Get Rhino Structures", "RhinoStruct",
              "Get Structures from Rhino",
              "RenraNex", "05_Structures")
        { }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Run defaults to false, so the project is read only after it is switched on.
            pManager.AddBooleanParameter("Run", "R", "Run", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Referenced Structures from Rhino", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool run = false;
            // A failed read of Run ends the solve before the project is touched.
            if (!DA.GetData(0, ref run)) { return; }
            if (run)
            {
                // The cast uses as, so an item whose Duplicate result is not a Structure becomes
                // null here rather than throwing.
                var structs = RenraNexProject.ActiveProject.Structures.Select(s => s.Duplicate() as Structure);
                DA.SetDataList(0, structs.Select(s => new GH_Structure(s)));
            }
        }

        protected override System.Drawing.Bitmap Icon => RenraNex.GH.Core.Resources.RenraNexGHResources.RenraNex_Red;

        /// <summary>
        /// Keep this GUID fixed so saved definitions still find the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D6285F8B-EC66-49C9-BEA6-A8BEBC4982CD");
    }
}
