/*
 * Hidden Grasshopper component that reads a RenraNex project file, sets its length units from the
 * active Rhino document and merges its machines, member types and connection types into the shared
 * active project. It then regenerates each structure and outputs the structures as a list. Nothing
 * is read unless Load is true. Its ComponentGuid is the GUID that LoadProjectUpgrader upgrades
 * from, so opening an old definition swaps this component for the newer one and keeps its wires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraNex.GH.Core.Params;
using RenraNex.Projects;
using RenraNex.Structures;
using RenraNex.Serialization;
using Grasshopper.Kernel;
using RenraNex.GH.Core.Resources;
using STUDIO.GH.Components;
using STUDIO.RhinoCommon.Extensions;
using Rhino;

namespace RenraNexGH.Obsolete
{
    public class LoadProject_Component_OBSOLETE : STUDIOLicensedComponent
    {

        public LoadProject_Component_OBSOLETE() : base("Load RenraNex Project", "LoadSF", "Load a RenraNex Project from json", "RenraNex", "06_IO")
        {

        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Filename of project", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Load", "L", "Load Project", GH_ParamAccess.item, false);
            // Load defaults to false, so leaving it unconnected reads nothing and leaves the
            // Structures output empty.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new Structure_Param(), "Structures", "S", "Project structures", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            string path = string.Empty;
            bool shouldLoad = false;
            // A missing path ends the solve before Load is read.
            if (!DA.GetData(0, ref path))
                return;

            DA.GetData(1, ref shouldLoad);
            if (shouldLoad)
            {
                var project = RenraNexIO.LoadProject(path);

                // Units are set from the active Rhino document's model unit system before the
                // structures are regenerated below.
                project.SetLengthUnits(RhinoDoc.ActiveDoc.ModelUnitSystem.ToStudioUnits());

                // Loaded definitions are appended to the shared ActiveProject rather than
                // replacing what it already holds, so each load with Load true adds them again.
                RenraNexProject.ActiveProject.Machines.AddRange(project.Machines);
                RenraNexProject.ActiveProject.MemberTypes.AddRange(project.MemberTypes);
                RenraNexProject.ActiveProject.ConnectionTypes.AddRange(project.ConnectionTypes);
                foreach (var structure in project.Structures)
                    structure.Regenerate();

                DA.SetDataList(0, project.Structures.Select(s => new GH_Structure(s)));
            }


        }


        protected override System.Drawing.Bitmap Icon => RenraNexGHResources.RenraNex_Red;

        public override Guid ComponentGuid => new Guid("36A4BAAE-6987-4B71-A86F-4442DADA3E65");


    }
}
